// A stand-in for A4.Updater.exe, the product's updater, which is not in this project.
// LORVEBEX's Updater.Start copies it to the temp folder and starts it there with the product,
// version, next version and source: this stand-in writes the arguments it was started with,
// one a line, into A4.Updater.args.txt beside itself, and ends.
using System;
using System.IO;

namespace A4.Updater
{
	public static class Program
	{
		public static void Main(string[] aArgs)
		{
			File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "A4.Updater.args.txt"), aArgs);
		}
	}
}
