/*
 * Runs the FENREZA.Bin2C.exe tool under mono in a fresh temporary folder and reads back the C
 * header it writes. The test checks three things: one size, name and data block per input file, a
 * file count, and an array that lists every file. It also checks how file and header names become
 * C identifiers. Called with the wrong number of arguments, the tool prints its usage.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace LORVEBEX.Tests
{
	public class Bin2CTests
	{
		/// <summary>
		/// Looks for the tool beside the test assembly and returns everything it printed.
		/// </summary>
		static string Run(string aArguments, string aWorkingDirectory)
		{
			string lExe = Path.Combine(Path.GetDirectoryName(typeof(Bin2CTests).Assembly.Location), "FENREZA.Bin2C.exe");
			var lInfo = new ProcessStartInfo("mono", "\"" + lExe + "\" " + aArguments)
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				WorkingDirectory = aWorkingDirectory
			};
			using (var lProcess = Process.Start(lInfo))
			{
				// The output is read to its end before WaitForExit, so a full output pipe cannot
				// block the child while the test waits for it to exit.
				string lOutput = lProcess.StandardOutput.ReadToEnd();
				lProcess.WaitForExit();
				return lOutput;
			}
		}

		[Fact]
		public void WritesEveryFileOfTheFolderIntoOneHeader()
		{
			string lDir = Path.Combine(Path.GetTempPath(), "bin2c-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(lDir, "in"));
			File.WriteAllBytes(Path.Combine(lDir, "in", "a.bin"), new byte[] { 0x41, 0x42 });
			// Seventeen bytes fill one line of sixteen values plus one more, which shows where the
			// data wraps to a new line.
			byte[] lData = new byte[17];
			for (int i = 0; i < lData.Length; i++) lData[i] = (byte)i;
			File.WriteAllBytes(Path.Combine(lDir, "in", "b c.dat"), lData);

			Run("in out.h", lDir);
			// Line ends are changed to "\n" so the expected multi-line snippets match on any
			// platform.
			string lHeader = File.ReadAllText(Path.Combine(lDir, "out.h")).Replace(Environment.NewLine, "\n");

			Assert.Contains("#ifndef _out_h_", lHeader);
			Assert.Contains("#define a_bin_size 2\nconst unsigned char a_bin_name [] = \"a.bin\";\nconst unsigned char a_bin_data [] =\n{\n\t0x41,0x42\n};", lHeader);
			Assert.Contains("#define b_c_dat_size 17", lHeader);
			Assert.Contains("\t0x00,0x01,0x02,0x03,0x04,0x05,0x06,0x07,0x08,0x09,0x0A,0x0B,0x0C,0x0D,0x0E,0x0F,\n\t0x10\n};", lHeader);
			Assert.Contains("#define out_file_count 2", lHeader);
			Assert.Contains("} out [out_file_count] = {", lHeader);
			Assert.Contains("\t{a_bin_size, a_bin_name, a_bin_data}", lHeader);
			Assert.Contains("\t{b_c_dat_size, b_c_dat_name, b_c_dat_data}", lHeader);
		}

		[Fact]
		public void TakesAFolderWithATrailingSeparatorAndMakesValidIdentifiers()
		{
			string lDir = Path.Combine(Path.GetTempPath(), "bin2c-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(lDir, "in"));
			File.WriteAllBytes(Path.Combine(lDir, "in", "my-file.bin"), new byte[] { 0x41 });
			File.WriteAllBytes(Path.Combine(lDir, "in", "1st.txt"), new byte[] { 0x42 });

			// The folder argument ends in a separator, and the output name has a hyphen that must
			// not stay in the identifiers.
			Run("in" + Path.DirectorySeparatorChar + " my-out.h", lDir);
			string lHeader = File.ReadAllText(Path.Combine(lDir, "my-out.h"));

			Assert.Contains("#define my_file_bin_size 1", lHeader);
			Assert.Contains("const unsigned char my_file_bin_name [] = \"my-file.bin\";", lHeader);
			// A name that starts with a digit gets a leading underscore, and "my-out.h" gives the
			// prefix my_out.
			Assert.Contains("#define _1st_txt_size 1", lHeader);
			Assert.Contains("#define my_out_file_count 2", lHeader);
		}

		[Fact]
		public void PrintsItsUsageForAWrongNumberOfArguments()
		{
			// A single argument is one too few, so the tool prints its usage instead of writing a
			// header.
			Assert.Contains("Run as: FENREZA.Bin2C.exe path outputfile", Run("only-one", Path.GetTempPath()));
		}
	}
}
