using System;
using Dalnerix.LORDAVEL.Internet;

namespace Example
{
	public static class Rates
	{
		/// <summary>
		/// rates CONNECTION-STRING URL [TYPE DAY]: today's average table, or the table of TYPE
		/// (0 average, 1 buying, 2 selling) on DAY; prints the status byte and the log.
		/// </summary>
		[Command("rates")]
		public static int ExchangeRates(string[] args)
		{
			ActualizeExchangeRates rates = new ActualizeExchangeRates { ConnectionString = args[0], WebServiceURL = args[1], CourseNumber = 1 };
			byte status = args.Length > 3 ? rates.ExchangeRatesByDay(int.Parse(args[2]), args[3]) : rates.ExchangeRates();
			Console.WriteLine(status);
			Console.WriteLine(rates.LogInfo);
			return 0;
		}
	}
}
