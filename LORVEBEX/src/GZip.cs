/*
 * Compresses data with GZip and turns the result into Base64 text broken into lines, and reverses
 * that. The two stream overloads do the actual work and rewind the output stream to position 0.
 * The MemoryStream, string and byte-array overloads wrap their input in a stream, pass it to those
 * overloads and convert through Files helpers. Null input, and empty text, yields null or false
 * rather than an exception.
 */
using System.IO.Compression;
using System.IO;

using System;

namespace LORVEBEX
{
	public static class GZip
	{
		public static void Encode(Stream aInputStream, Stream aOutputStream)
		{
			Stream OutputFile;
			// The argument true leaves aOutputStream open when the GZipStream is disposed.
			// Disposing the GZipStream is what flushes the final compressed block, so the rewind
			// after this block sees complete data.
			using (OutputFile = new GZipStream(aOutputStream, CompressionMode.Compress, true))
				Files.StreamToStream(aInputStream, OutputFile);
			aOutputStream.Seek(0, SeekOrigin.Begin);
		}

		public static string Encode(MemoryStream aSource)
		{
			if (aSource == null)
				return null;
			MemoryStream OutputStream;
			string LResult;
			using (OutputStream = new MemoryStream())
			{
				Encode(aSource, OutputStream);
				LResult = Convert.ToBase64String(Files.StreamToBytes(OutputStream), Base64FormattingOptions.InsertLineBreaks);
			}
			return LResult;
		}

		public static string Encode(string aSource)
		{
			if (string.IsNullOrEmpty(aSource))
				return null;
			MemoryStream LInputStream;
			string LResult;
			using (LInputStream = Files.StrToStream(aSource))
				LResult = Encode(LInputStream);
			return LResult;
		}
		
		public static string Encode(byte[] aSource)
		{
			if (aSource == null)
				return null;
			MemoryStream LInputStream;
			string LResult;
			using (LInputStream = Files.BytesToStream(aSource))
				LResult = Encode(LInputStream);
			return LResult;
		}

		public static void Decode(Stream aInputStream, Stream aOutputStream)
		{
			Stream InputFile;
			using (InputFile = new GZipStream(aInputStream, CompressionMode.Decompress, true))
				Files.StreamToStream(InputFile, aOutputStream);
			aOutputStream.Seek(0, SeekOrigin.Begin);
		}
		
		public static bool Decode(string aSource, MemoryStream aResult)
		{
			// Only null or empty text returns false; malformed Base64 makes
			// Convert.FromBase64String throw instead.
			if (string.IsNullOrEmpty(aSource))
				return false;
			MemoryStream LSource;
			using (LSource = Files.BytesToStream(Convert.FromBase64String(aSource)))
				Decode(LSource, aResult);
			return true;
		}

		public static bool Decode(string aSource, ref byte[] aResult)
		{
			MemoryStream Buffer;
			using (Buffer = new MemoryStream())
			{
				if (!Decode(aSource, Buffer))
					return false;
				aResult = Files.StreamToBytes(Buffer);
				return true;
			}
		}

		public static string Decode(string aSource)
		{
			MemoryStream Buffer;
			using (Buffer = new MemoryStream())
			{
				if (!Decode(aSource, Buffer))
					return null;
				return Files.StreamToStr(Buffer);
			}
		}
	}
}
