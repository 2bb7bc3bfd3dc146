/*
 * Exercises the Files helpers on a fresh temporary folder. The test covers string, byte and stream
 * conversions to and from files, appending, logging, extensions and path forcing. It also covers
 * partial loads while the file is open elsewhere, and ReadTo, which splits a reader at a separator
 * even when the match overlaps. Further checks cover file descriptors, a watcher that reports a
 * newly created file, and a move into a file's own folder that keeps the file.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace LORVEBEX.Tests
{
	public class FilesTests
	{
		static StreamReader Reader(string aText)
		{
			return new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(aText)));
		}

		[Fact]
		public void StringsBytesStreamsLogPathsReadToAndWatcher()
		{
			string lDir = Path.Combine(Path.GetTempPath(), "files-" + Guid.NewGuid().ToString("N"));
			string lText = Path.Combine(lDir, "sub", "note.txt");
			// The "sub" folder does not exist yet, and StrToFile still writes the file there. Log
			// then appends "two" plus a line end.
			Files.StrToFile(lText, "line");
			Files.Log(lText, "two");
			Assert.Equal("linetwo" + Environment.NewLine, Files.FileToStr(lText));
			Assert.Equal("txt", Files.GetExtension(lText));
			// ForceFilePath keeps the file name but places it in the given folder.
			Assert.Equal(Path.Combine(lDir, "note.txt"), Files.ForceFilePath(lText, lDir));

			string lBin = Path.Combine(lDir, "data.bin");
			Files.BytesToFile(lBin, new byte[] { 1, 2 }, true);
			// These calls append to the file; an empty array adds nothing, so the file ends as 1,
			// 2, 3.
			Files.BytesToFile(lBin, new byte[0], true, true);
			Files.BytesToFile(lBin, new byte[] { 3 }, true, true);
			Assert.Equal(new byte[] { 1, 2, 3 }, Files.FileToBytes(lBin));
			Files.StreamToFile(Files.StrToStream("abc"), lBin);
			Assert.Equal("abc", Files.StreamToStr(Files.FileToStream(lBin)));
			// The file is held open for reading elsewhere, and Load still reads the one byte at
			// offset 1 of "abc", which is 'b'.
			using (TStream lStream = new TStream())
			using (new FileStream(lBin, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				lStream.Load(lBin, 1, 1);
				Assert.Equal(new byte[] { (byte)'b' }, lStream.ToArray());
			}

			string lPart = null;
			using (StreamReader lReader = Reader("key=value;rest"))
			{
				// Each call consumes text up to and including the separator and returns the part
				// before it.
				Assert.True(Files.ReadTo(lReader, "=", ref lPart) && lPart == "key");
				Assert.True(Files.ReadTo(lReader, ";", ref lPart) && lPart == "value");
				// The last part has no separator and still returns true; only at the end of the
				// stream does ReadTo return false.
				Assert.True(Files.ReadTo(lReader, ";", ref lPart) && lPart == "rest");
				Assert.False(Files.ReadTo(lReader, ";", ref lPart));
			}

			Files.TFileDescriptors lFiles = new Files.TFileDescriptors();
			lFiles.Add(new Files.TFileDescriptor(lText));
			Assert.Equal("note.txt", lFiles[0].Name);
			Assert.Equal(lText, lFiles[0].FilePath);

			// The event may come on another thread, so the test waits up to ten seconds on a reset
			// event rather than checking at once.
			using (Files.TFileSystemWatcher lWatcher = new Files.TFileSystemWatcher { Path = lDir, Owner = lFiles })
			using (ManualResetEvent lCreated = new ManualResetEvent(false))
			{
				lWatcher.Created += (aSender, aArgs) => { if (aArgs.Name == "new.txt") lCreated.Set(); };
				lWatcher.EnableRaisingEvents = true;
				Files.StrToFile(Path.Combine(lDir, "new.txt"), "x");
				Assert.True(lCreated.WaitOne(10000));
			}
			Directory.Delete(lDir, true);
		}

		[Fact]
		public void NoExtensionAndOverlappingReadTo()
		{
			Assert.Equal("", Files.GetExtension("Makefile"));
			string lPart = null;
			using (StreamReader lReader = Reader("aab rest"))
			{
				// In "aab" the first 'a' starts a match that fails at the second 'a'. The match
				// restarts there, so the part is "a" and the reader stops right after "ab".
				Assert.True(Files.ReadTo(lReader, "ab", ref lPart));
				Assert.Equal("a", lPart);
				Assert.Equal(" rest", lReader.ReadToEnd());
			}
			using (StreamReader lReader = Reader("xaaab"))
			{
				// In "xaaab" the match "aa" fails at the third 'a'. ReadTo must fall back one
				// character to find "aab", which gives "xa".
				Assert.True(Files.ReadTo(lReader, "aab", ref lPart));
				Assert.Equal("xa", lPart);
			}
		}

		[Fact]
		public void MoveWithOverwriteIntoItsOwnDirectoryKeepsTheFile()
		{
			string lDir = Path.Combine(Path.GetTempPath(), "move-" + Guid.NewGuid().ToString("N"));
			string lFile = Path.Combine(lDir, "keep.txt");
			Files.StrToFile(lFile, "data");
			// The target folder is the file's own folder, and the file must survive with its
			// contents.
			Files.MoveFileToDirectory(lFile, lDir);
			Assert.Equal("data", Files.FileToStr(lFile));
			Directory.Delete(lDir, true);
		}
	}
}
