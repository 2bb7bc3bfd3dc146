/*
 * Static helpers copy data between files, strings, byte arrays and streams, and build or create
 * paths. The file writers call ForceDirectoryTree on the target's folder before opening it. Every
 * Log overload ends in StrToFile in append mode, adding a line break, a timestamp or the project
 * log file name on the way. ForceDirectoryName and ForceFilePath build the separator-terminated
 * folders and target names that MoveFileToDirectory uses. ReadTo scans a StreamReader up to a
 * delimiter, and the nested classes hold a file's name and full path as stored objects.
 */
namespace LORVEBEX {
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using LORVEBEX.Classes;

public static class Files {

	static MemoryStream mEmptyMemoryStream = new MemoryStream();
	public static MemoryStream EmptyMemoryStream { get { return mEmptyMemoryStream; } }

	/// <summary>
	/// With aSkipZeroSize, a null or empty array returns before any folder or file is touched.
	/// Otherwise the folder is created and the file is replaced or appended to, and FileShare.Read
	/// lets other readers open it while it is being written.
	/// </summary>
	public static void BytesToFile(string aFileName, byte[] aSource, bool aSkipZeroSize, bool aAppend) {
		if (aSkipZeroSize) { if (aSource == null || aSource.Length <= 0) return; }
		// For a bare name such as "out.bin" the folder part is "", which ForceDirectoryTree skips,
		// so the file is written to the current directory.
		ForceDirectoryTree(Path.GetDirectoryName(aFileName));
		if (!File.Exists(aFileName)) aAppend = false;
		using (FileStream stream = new FileStream(
			aFileName,
			aAppend? FileMode.Append: FileMode.Create,
			FileAccess.Write,
			FileShare.Read)) {
			stream.Write(aSource, 0, aSource.Length);
		}//using
	}//BytesToFile

	public static void BytesToFile(string aFileName, byte[] aSource, bool aSkipZeroSize) {
		BytesToFile(aFileName, aSource, aSkipZeroSize, false);
	}//BytesToFile

	public static void StrToFile(string aFileName, string aSource, bool aSkipZeroSize, bool aAppend, Encoding aEncoding) {
		if (aSkipZeroSize && aSource.Length <= 0) return;
		ForceDirectoryTree(Path.GetDirectoryName(aFileName));
		using (StreamWriter stream = new StreamWriter(aFileName, aAppend, aEncoding)) {
			stream.Write(aSource);
		}//using
	}//StrToFile

	public static void StrToFile(string aFileName, string aSource, bool aSkipZeroSize) {
		StrToFile(aFileName, aSource, aSkipZeroSize, false, Encoding.Default);
	}//StrToFile

	public static void StrToFile(string aFileName, string aSource) {
		StrToFile(aFileName, aSource, false, false, Encoding.Default);
	}//StrToFile

	public static string FileToStr(string aFileName, Encoding aEncoding) {
		using (StreamReader stream = new StreamReader(aFileName, aEncoding)) {
			return stream.ReadToEnd();
		}//using
	}//FileToStr

	public static string FileToStr(string aFileName) {
		return FileToStr(aFileName, Encoding.Default);
	}//FileToStr

	/// <summary>
	/// The writer is never disposed, so the stream stays open, and after Flush its position is at
	/// the end. Callers must seek to 0 before reading, unlike with FileToStream(string), which
	/// rewinds. StreamWriter(Stream) writes UTF-8 without a byte order mark.
	/// </summary>
	public static MemoryStream StrToStream(string aSource) {
		StreamWriter writer;
		MemoryStream result = new MemoryStream();
		writer = new StreamWriter(result);
		writer.Write(aSource);
		writer.Flush();
		return result;
	}//StrToStream

	public static MemoryStream BytesToStream(byte[] aSource) {
		if (aSource == null) return null;
		return new MemoryStream(aSource);
	}//BytesToStream

	public static string StreamToStr(Stream aSource) {
		// Disposing the reader also closes aSource, and reading starts at the stream's current
		// position, not at 0.
		using (StreamReader reader = new StreamReader(aSource)) {
			return reader.ReadToEnd();
		}//using
	}//StreamToStr

	public static void FileToStream(string aFileName, Stream aOutputStream) {
		byte[] Bytes = FileToBytes(aFileName);
		aOutputStream.Write(Bytes, 0, Bytes.Length);
		aOutputStream.Flush();
	}//FileToStream

	public static MemoryStream FileToStream(string aFileName) {
		MemoryStream result = new MemoryStream();
		FileToStream(aFileName, result);
		result.Seek(0, SeekOrigin.Begin);
		return result;
	}//FileToStream

	/// <summary>
	/// aStream must support Length and Position. Position is reset to 0 so that content read
	/// earlier is included, and the array is sized from Length and passed to a single Read call.
	/// </summary>
	public static byte[] StreamToBytes(Stream aStream) {
		byte[] result = new byte[aStream.Length];
		if (aStream.Length == 0) return result;
		aStream.Position = 0;
		aStream.Read(result, 0, (int)aStream.Length);
		return result;
	}//StreamToBytes

	public static byte[] FileToBytes(string aFileName) {
		using (FileStream stream =
			new FileStream(aFileName, FileMode.Open, FileAccess.Read, FileShare.Read)) {
			return StreamToBytes(stream);
		}//using
	}//FileToBytes

	public static void Log(string aFileName, string aSource, bool aCreateBackUp) {
		StrToFile(aFileName, aSource, false, true, Encoding.Default);
	}//Log

	public static void Log(string aFileName, string aSource) {
		Log(aFileName, aSource + Constants.CrLf, false);
	}//Log

	public static void Log(string aSource) {
		Log(Global.ProjectLogFileName, aSource);
	}//Log

	public static void Log(string aFileName, Exception aException) {
		// An exception is logged as three entries: the timestamp with the message, the stack
		// trace, and a final call whose Constants.CrLf argument gets a second CrLf from the
		// two-argument Log.
		Log(aFileName, Times.NowAsLogString() + " " + aException.Message);
		Log(aFileName, aException.StackTrace);
		Log(aFileName, Constants.CrLf);
	}//Log

	public static void Log(Exception aException) {
		Log(Global.ProjectLogFileName, aException);
	}//Log

	public static string ForceDirectoryName(string aDirectory) {
		// An empty folder stays empty, so ForceFilePath then yields the bare file name. A folder
		// such as "logs" becomes "logs" plus Path.DirectorySeparatorChar, and one already ending
		// in the separator is returned unchanged.
		if (aDirectory.Length == 0) return aDirectory;
		if (aDirectory.EndsWith("" + Path.DirectorySeparatorChar)) return aDirectory;
		return aDirectory + Path.DirectorySeparatorChar;
	}//ForceDirectoryName

	public static string ForceFilePath(string aFileName, string aNewDirectory) {
		return Path.Combine(ForceDirectoryName(aNewDirectory), Path.GetFileName(aFileName));
	}//ForceFilePath

	public static void ForceDirectoryTree(string aDirectory) {
		// Directory.CreateDirectory also builds every missing parent, so one call creates a path
		// such as "a\b\c"; an empty string stands for the current directory and is skipped.
		if (aDirectory != "" && !Directory.Exists(aDirectory))
			Directory.CreateDirectory(aDirectory);
	}//ForceDirectoryTree

	public static void MoveFileToDirectory(string aFileName, string aDirectory, bool aOverwrite) {
		string NewFileName = ForceFilePath(aFileName, aDirectory);
		// File.Move throws if the target exists, so overwriting means deleting it first, unless the
		// target is the file itself.
		if (aOverwrite && File.Exists(NewFileName) && !string.Equals(Path.GetFullPath(NewFileName), Path.GetFullPath(aFileName), StringComparison.OrdinalIgnoreCase)) File.Delete(NewFileName);
		File.Move(aFileName, NewFileName);
	}//MoveFileToDirectory

	public static void MoveFileToDirectory(string aFileName, string aDirectory) {
		MoveFileToDirectory(aFileName, aDirectory, true);
	}//MoveFileToDirectory

	public static string GetExtension(string aFileName) {
		string result = Path.GetExtension(aFileName);
		// A name with no extension gives ""; otherwise the leading dot is dropped, e.g. ".txt"
		// becomes "txt".
		if (!result.StartsWith(".")) return result;
		return result.Substring(1);
	}//GetExtension

	/// <summary>
	/// A seekable source is rewound first, so the whole stream is copied, not just the part after
	/// its position. Copying runs through a 64 KiB buffer until Read returns 0, and the destination
	/// is flushed but not closed.
	/// </summary>
	public static void StreamToStream(Stream aSource, Stream aDestination) {
		const int BufferSize = 65536;
		int writeCount = BufferSize;
		byte[] buffer= new byte[BufferSize];
		if (aSource.CanSeek) aSource.Seek(0, SeekOrigin.Begin);
		while (aSource.CanRead) {
			writeCount = aSource.Read(buffer, 0, writeCount);
			if (writeCount > 0) aDestination.Write(buffer, 0, writeCount);
			else break;
		}//while
		aDestination.Flush();
	}//StreamToStream

	public static void StreamToFile(Stream aSource, string aFileName, bool aAppend) {
		// FileMode.Create truncates an existing file. Unlike BytesToFile, this method does not
		// create the target folder, so it must already exist.
		using (FileStream dest = new FileStream(aFileName, aAppend? FileMode.Append: FileMode.Create, FileAccess.Write)) {
			StreamToStream(aSource, dest);
		}//using
	}//StreamToFile

	public static void StreamToFile(Stream aSource, string aDestinationFileName) {
		StreamToFile(aSource, aDestinationFileName, false);
	}//StreamToFile

	public static string GetStartupPath() {
		return ForceDirectoryName(System.Windows.Forms.Application.StartupPath);
	}//GetStartupPath

	/// <summary>
	/// Returns false, leaving aResult unchanged, when aToFind is empty or the reader is already at
	/// its end. Otherwise it reads one char at a time, with matchIndex tracking how much of aToFind
	/// the text read so far ends with. On a full match the delimiter is cut from aResult; if the
	/// stream ends first, the method still returns true with all the remaining text.
	/// </summary>
	public static bool ReadTo(StreamReader aStreamReader, char[] aToFind, ref string aResult) {
	/// Read from StreamReader up to some chars.
		int matchIndex, readChar;
		char c;
		if (aToFind.Length <= 0) return false;
		readChar = aStreamReader.Peek();
		if (readChar < 0) return false;
		matchIndex = 0;
		StringBuilder result = new StringBuilder();
		do {
			readChar = aStreamReader.Read();
			if (readChar < 0) break;
			c = (char)readChar;
			result.Append(c);
			// A mismatch falls back to the longest start of aToFind that ends the text read, so
			// overlapping prefixes still match.
			if (c.Equals(aToFind[matchIndex])) { matchIndex++; }
			else {
				// Example with aToFind "aab" and input "aaab": after "aa" matchIndex is 2, and the
				// third 'a' fails against 'b'. lTail is then "aaa", and the loop stops at 2
				// because "aaa" ends with "aa". The final 'b' completes the match, and aResult is
				// "a".
				string lTail = new string(aToFind, 0, matchIndex) + c;
				for (matchIndex = lTail.Length - 1; matchIndex > 0 && !lTail.EndsWith(new string(aToFind, 0, matchIndex), StringComparison.Ordinal); matchIndex--) { }
			}
		} while (matchIndex < aToFind.Length);
		if (matchIndex >= aToFind.Length) result.Length = result.Length - aToFind.Length;
		aResult = result.ToString();
		return true;
	}//ReadTo

	public static bool ReadTo(StreamReader aStreamReader, string aToFind, ref string aResult) {
		return ReadTo(aStreamReader, aToFind.ToCharArray(), ref aResult);
	}//ReadTo

	public class TFileSystemWatcher: FileSystemWatcher {
		public object Owner;
	}//TFileSystemWatcher

	public class TFileDescriptor: TObject {
		[Stored, Browsable(true), ReadOnly(true)]
		public override string Name {
			get { return base.Name; }
			set { base.Name = value; }
		}//Method
		string mFilePath = String.Empty;
		[ReadOnly(true), Stored]
		public string FilePath {
			get { return mFilePath; }
			set { mFilePath = value; }
		}//Method
		public TFileDescriptor() { }
		/// <summary>
		/// Name keeps only the file name, while FilePath is resolved against the current directory:
		/// "docs\a.txt" gives Name "a.txt" and an absolute path ending in docs\a.txt.
		/// </summary>
		public TFileDescriptor(string aFilePath) {
			Name = Path.GetFileName(aFilePath);
			FilePath = Path.GetFullPath(aFilePath);
		}//Create
	}//TFileDescriptor

	public class TFileDescriptors: TCollection {
		public TFileDescriptors(): base(typeof(TFileDescriptor)) { }
		public new TFileDescriptor this[int aIndex] {
			get { return base[aIndex] as TFileDescriptor; }
			set { base[aIndex] = value; }
		}//Method
   }//TFileDescriptors

}//Files
}//LORVEBEX
