/*
 * A MemoryStream that fills itself with a byte range of a file and then rewinds to the start.
 */
using System;
using System.IO;
namespace LORVEBEX
{
	public class TStream : MemoryStream
	{
		public void Load(string aFileName, long aIndex, long aCount)
		{
			using (FileStream fileStream = new FileStream(aFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				// The count is the smaller of aCount and the bytes after aIndex, e.g. 70 for index
				// 30 in a 100-byte file with long.MaxValue; writing starts at the current
				// position.
				long count = Tools.GetInbound(System.Math.Min(aCount, fileStream.Length - aIndex), 0L, fileStream.Length);
				byte[] buffer = new byte[count];
				fileStream.Seek(aIndex, SeekOrigin.Begin);
				int read = fileStream.Read(buffer, 0, (int)count);
				this.Write(buffer, 0, read);
				base.Seek(0L, SeekOrigin.Begin);
				fileStream.Close();
			}
		}
		public void Load(string aFileName, long aIndex)
		{
			this.Load(aFileName, aIndex, long.MaxValue);
		}
		public void Load(string aFileName)
		{
			this.Load(aFileName, 0L, long.MaxValue);
		}
	}
}
