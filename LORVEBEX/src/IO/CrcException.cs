/*
 * Defines an IOException subclass that adds only the two base constructors.
 */
using System.IO;

namespace LORVEBEX.IO
{
	public class CrcException: IOException
	{
		public CrcException()
		: base()
		{}

		public CrcException(string aMessage)
		: base(aMessage)
		{}
	}
}
