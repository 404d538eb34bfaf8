using System;
using Dalnerix.LORDAVEL.Internet;

namespace Example
{
	/// <summary>
	/// Each command creates a new ImportBankowKir, so nothing carries over between runs.
	/// </summary>
	public static class Banks
	{
		[Command("banks")]
		public static int Import(string[] args)
		{
			// banks KEY: with no argument, args[0] throws and Main exits with 2.
			ImportBankowKir import = new ImportBankowKir();
			import.NrKlucza = args[0];
			Console.WriteLine("ImportujBanki: " + import.ImportujBanki());
			// TempPath is read only after the import has run.
			Console.WriteLine("TempPath: " + import.TempPath);
			return 0;
		}
	}
}
