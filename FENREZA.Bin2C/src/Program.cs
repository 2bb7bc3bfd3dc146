/*
 * Reads every file directly inside the folder given first and writes one C header, named by the
 * second argument, that embeds each file as a byte array. It also writes a table holding each
 * file's size, name and data. Main writes the include guard, then calls Process once per file.
 * Process returns that file's defines and arrays and appends its table row to the catalog string
 * that Main passes by ref. Main then wraps the collected rows in the struct array. Any exception
 * prints its message and stack trace and sets exit code 1.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using LORVEBEX;

namespace FENREZA.Bin2C {
	class Program
    {
        static void Main(string[] args)
        {
			try
			{
				if (args.Length != 2) {
					throw new ArgumentException("Run as: FENREZA.Bin2C.exe path outputfile");
				}

				string[] xFiles = Directory.GetFiles(args[0]);
				int i;
				string xResult = "";
				string xCatalog;
				// The header's own name is cleaned the same way as the file names, so "out-1.h"
				// gives "out_1" for the guard, the count macro and the struct.
				string xFileN = Regex.Replace(Path.GetFileNameWithoutExtension(args[1]), "^(?=[0-9])|\\W", "_");

				xResult += "#ifndef _" + xFileN + "_h_" + Constants.CrLf;
				xResult += "#define _" + xFileN + "_h_" + Constants.CrLf;

				xResult += Constants.CrLf;
				xResult += "#include <stdint.h>" + Constants.CrLf;
				xResult += Constants.CrLf;

				xCatalog = "";

				for (i = 0; i < xFiles.Length; i++)
				{
					// The name without its folder, so "in\a.bin" with args[0] "in" or "in\" gives "a.bin".
					xResult += Process(xFiles[i], Path.GetFileName(xFiles[i]), ref xCatalog);

					// Separators go only between entries, so the last catalog row and the last
					// data block get no trailing comma or blank line.
					if (i + 1 < xFiles.Length)
					{
						xResult += Constants.CrLf;
						xCatalog += ',' + Constants.CrLf;
					}
				}

				xResult += Constants.CrLf;
				xResult += "#define " + xFileN + "_file_count " + xFiles.Length.ToString() + Constants.CrLf;
				xResult += Constants.CrLf;

				xResult += "const struct _" + xFileN + " {" + Constants.CrLf;
				xResult += "	 uint32_t size;" + Constants.CrLf;
				xResult += "	 const unsigned char * pname;" + Constants.CrLf;
				xResult += "	 const unsigned char * pdata;" + Constants.CrLf;
				xResult += "} " + xFileN + " [" + xFileN + "_file_count] = {" + Constants.CrLf;
				xResult += xCatalog;
				xResult += Constants.CrLf;
				xResult += "}; " + Constants.CrLf;

				xResult += Constants.CrLf;
				xResult += "#endif /* _" + xFileN + "_h_ */" + Constants.CrLf;

				Files.StrToFile(args[1], xResult);
			} catch (Exception E) {
				Console.WriteLine(E.Message);
				Console.WriteLine(E.StackTrace);
				Environment.ExitCode = 1;
			}
        }

		static string Process(string aFullPath, string aFileName, ref string aCatalog)
		{
			string xResult = "";

			var xData = Files.FileToBytes(aFullPath);
			string xName;

			// Every character that cannot stand in a C identifier becomes an underscore and a
			// leading digit gets one before it ("1st.txt" gives "_1st_txt"), so two files like
			// "a b" and "a.b" collide.
			xName = Regex.Replace(aFileName, "^(?=[0-9])|\\W", "_");

			aCatalog += "	{" + xName + "_size, " + xName + "_name, " + xName + "_data}";

			xResult += "#define " + xName + "_size " + xData.Length.ToString() + Constants.CrLf;
			xResult += "const unsigned char " + xName + "_name [] = \"" + aFileName + "\";" + Constants.CrLf;

			xResult += "const unsigned char " + xName + "_data [] =" + Constants.CrLf;
			xResult += "{" + Constants.CrLf;

            for (int xIdx = 0; xIdx < xData.Length; xIdx++)
            {
				// A tab opens each row of 16 bytes, so 20 bytes give one row of 16 and one row of
				// 4.
				if ((Tools.Mod(xIdx, 16) == 0) && (xData.Length > 0))
                {
					xResult += "	";
                }

				xResult += "0x" + Tools.ByteToHex(xData[xIdx]);

				// Every byte except the last is followed by a comma.
				if (xIdx + 1 < xData.Length)
                {
					xResult += ",";
                }

				// A row ends after its 16th byte or after the file's last byte. An empty file gets
				// an array with nothing between the braces.
				if (((Tools.Mod(xIdx, 16) == 15) || (xIdx + 1 == xData.Length)) && (xData.Length > 0))
                {
					xResult += Constants.CrLf;
                }
            }

			xResult += "};" + Constants.CrLf;

			return xResult;
		}
    }
}
