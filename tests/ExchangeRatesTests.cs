using System.Net;
using Dalnerix.LORDAVEL.Internet;
using Npgsql;
using Xunit;

namespace Tests
{
	// The stand-in holds table A from 2024-01-02 to 2024-01-05 and table C from 2024-01-03 to 2024-01-05.
	public class ExchangeRatesTests
	{
		private static ActualizeExchangeRates Kursy(string url = "http://uslugi.example/KursyWalutNBP.asmx")
		{
			_ = Srodowisko.Port;
			return new ActualizeExchangeRates { ConnectionString = Srodowisko.ConnectionString, WebServiceURL = url, CourseNumber = 1 };
		}

		// Past the table and the base currency query, the given T-SQL currency query stops the job on PostgreSQL.
		private static void DochodziDoZapytaniaOWaluty(ActualizeExchangeRates kursy, int typ, string dzien)
		{
			PostgresException blad = Assert.Throws<PostgresException>(() => kursy.ExchangeRatesByDay(typ, dzien));
			Assert.Equal("42601", blad.SqlState);
			Assert.Equal("syntax error at or near \"[\"", blad.MessageText);
		}

		[Fact]
		public void TheAverageTableOfADayRunsUpToTheGivenCurrencyQuery()
		{
			DochodziDoZapytaniaOWaluty(Kursy(), 0, "2024-01-03");
		}

		[Fact]
		public void ADayWithNoTableGivesOne()
		{
			ActualizeExchangeRates kursy = Kursy();
			Assert.Equal(1, kursy.ExchangeRatesByDay(0, "2024-01-01"));
			Assert.Equal("", kursy.LogInfo);
		}

		[Fact]
		public void ATableDatedOtherwiseThanTheDayAskedGivesOne()
		{
			// 2024-01-06 has no table of its own: the service answers with the one of 2024-01-05.
			Assert.Equal(1, Kursy().ExchangeRatesByDay(2, "2024-01-06"));
		}

		[Fact]
		public void ADateThatDoesNotParseGivesTwo()
		{
			Assert.Equal(2, Kursy().ExchangeRatesByDay(0, "2024-13-45"));
		}

		[Fact]
		public void AnUndefinedRateTypeFallsBackToTheAverageTable()
		{
			// On 2024-01-02 only the average table exists.
			Assert.Equal(1, Kursy().ExchangeRatesByDay(1, "2024-01-02"));
			DochodziDoZapytaniaOWaluty(Kursy(), 7, "2024-01-02");
		}

		[Fact]
		public void TheServiceIsCalledAtWebServiceURL()
		{
			Assert.Throws<WebException>(() => Kursy("http://uslugi.example/Brak.asmx").ExchangeRatesByDay(0, "2024-01-03"));
		}
	}
}
