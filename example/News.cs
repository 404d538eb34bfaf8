using System;
using Dalnerix.LORDAVEL.Internet;

namespace Example
{
	/// <summary>
	/// news SECONDS prints network availability and both news queries.
	/// </summary>
	public static class News
	{
		[Command("news")]
		public static int Check(string[] args)
		{
			// The same SECONDS value goes to both queries. A non-number throws FormatException,
			// and Main exits with 2.
			int sekundy = int.Parse(args[0]);
			InformationWszystkoPL informacje = new InformationWszystkoPL();
			Console.WriteLine("GetIsNetworkAvailable: " + informacje.GetIsNetworkAvailable());
			Console.WriteLine("GetNewInfoWszystkoFromDate: " + informacje.GetNewInfoWszystkoFromDate(sekundy));
			Console.WriteLine("GetNewWazneInfoFromDate: " + informacje.GetNewWazneInfoFromDate(sekundy));
			return 0;
		}
	}
}
