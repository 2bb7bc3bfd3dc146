/*
 * Declares an empty public class Com with no members.
 */
namespace LORVEBEX
{
	public class Com
	{
	}
}
