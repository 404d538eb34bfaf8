using System;
using System.Data.Common;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Dalnerix.LORDAVEL.Internet.WS.Common;
using Dalnerix.LORDAVEL.Internet.WS.VATStatus;
using Xunit;

namespace Tests
{
	public class VatStatusTests
	{
		// In the module's register: TAK, its accounts 51109010141695698339729451 and 52114020043867658884173557.
		private const string Nip = "5263395636";
		// 2024-06-01 as a Clarion date.
		private const int Dzien = 81605;

		private static VatStatusChecker Checker(string connectionString)
		{
			_ = Srodowisko.Port;
			VatStatusChecker checker = new VatStatusChecker();
			checker.Initialize(connectionString, "1234-5678", 1);
			return checker;
		}

		private static DbCommand Zapytanie(OleDBAdapter baza, string sql)
		{
			DbCommand cmd = baza.CreateCommand(sql);
			// DAB_TypId -2 is the row that holds the module.
			cmd.AddParameter("@DAB_TypId", -2);
			return cmd;
		}

		private static string Modul => StandInServer.Serwer.Dane("LORDAVEL.Internet.WS.VATStatus.dll");

		[Fact]
		public void TheFirstCheckDownloadsTheModuleStoresItAndAnswers()
		{
			using (OleDBAdapter baza = new OleDBAdapter(Srodowisko.ConnectionString))
			{
				// Clearing the stored name and bytes forces the first check to download the
				// module.
				DbCommand cmd = Zapytanie(baza, "UPDATE CDN.DaneBinarne SET DAB_Nazwa = NULL, DAB_Dane = @DAB_Dane WHERE DAB_TypId = @DAB_TypId");
				cmd.AddParameter("@DAB_Dane", new byte[0]);
				cmd.ExecuteNonQuery();
			}

			VatStatusChecker checker = Checker(Srodowisko.ConnectionString);
			Assert.Equal(1, checker.CheckStatus(Nip));
			Assert.Null(checker.KomunikatBledu);
			Assert.Equal(Nip, checker.NIP);
			Assert.Equal(1, checker.Status);
			Assert.Contains("czynny podatnik VAT", checker.StatusDescription);

			using (OleDBAdapter baza = new OleDBAdapter(Srodowisko.ConnectionString))
			using (DbDataReader reader = Zapytanie(baza, "SELECT DAB_Nazwa, DAB_Dane FROM CDN.DaneBinarne WHERE DAB_TypId = @DAB_TypId").ExecuteReader())
			{
				Assert.True(reader.Read());
				// The name column holds the module's version and the data column the bytes as
				// served.
				Assert.Equal("1.0.0.0", reader.GetString(0));
				Assert.Equal(File.ReadAllBytes(Modul), (byte[])reader[1]);
			}
		}

		[Fact]
		public void ARegisteredNipGivesItsStatusAndABadChecksumTheModulesError()
		{
			VatStatusChecker checker = Checker(Srodowisko.ConnectionString);
			// The day is given as year, month and day here, not as a Clarion number.
			Assert.Equal(2, checker.CheckStatusNaDzien("7799939081", 2024, 6, 1));
			Assert.Equal(2, checker.Status);
			Assert.Null(checker.KomunikatBledu);

			// 5263395637 differs from Nip in its last digit only, so the checksum fails. The
			// result is minus the module's number.
			Assert.Equal(-113, checker.FindOneBasedOnNip("5263395637", Dzien));
			Assert.Equal("WL-113", checker.KodBledu);
			Assert.Contains("5263395637", checker.KomunikatBledu);
		}

		[Fact]
		public void CheckBasedOnNipGivesOneForTheTaxpayersAccountAndZeroForAnother()
		{
			VatStatusChecker checker = Checker(Srodowisko.ConnectionString);
			Assert.Equal(1, checker.CheckBasedOnNip(Nip, "51109010141695698339729451", Dzien));
			string pierwszy = checker.RequestId;
			// Every call gets a new RequestId, even when the account is not the taxpayer's.
			Assert.Equal(0, checker.CheckBasedOnNip(Nip, "87102028921548284331643096", Dzien));
			Assert.NotNull(checker.RequestId);
			Assert.NotEqual(pierwszy, checker.RequestId);
			Assert.Null(checker.KomunikatBledu);
		}

		[Fact]
		public void FindCallsWithNoHostCallbackReturnMinusOneAfterTheLookup()
		{
			VatStatusChecker checker = Checker(Srodowisko.ConnectionString);
			// Several NIPs go in one string, separated by commas.
			Assert.Equal(-1, checker.FindManyBasedOnNip(Nip + ",7799939081", Dzien));
			Assert.NotNull(checker.RequestId);
			string pierwszy = checker.RequestId;
			Assert.Equal(-1, checker.FindOneBasedOnBankAccount("52114020043867658884173557", Dzien));
			Assert.NotEqual(pierwszy, checker.RequestId);
			Assert.Null(checker.KomunikatBledu);
		}

		[Fact]
		public void ALibraryThatTheServiceDoesNotHoldEndsInTheValidatorsMessage()
		{
			VatStatusChecker checker = Checker(Srodowisko.ConnectionString);
			// The service then lacks the module, so it must be restored in finally for the other
			// tests.
			File.Move(Modul, Modul + ".bak");
			try
			{
				Assert.Equal(2, checker.CheckStatus(Nip));
			}
			finally
			{
				File.Move(Modul + ".bak", Modul);
			}
			Assert.Equal("Biblioteka 01_Cloud/LORDAVEL.Internet.WS.VATStatus nie jest dostępna dla tego klucza.", checker.KomunikatBledu);
		}

		[Fact]
		public void ADatabaseThatCannotBeReachedEndsInTheConnectionMessage()
		{
			// Port 0 gives a free port, and once it is released nothing listens, so the connection
			// is refused.
			TcpListener wolny = new TcpListener(IPAddress.Loopback, 0);
			wolny.Start();
			int port = ((IPEndPoint)wolny.LocalEndpoint).Port;
			wolny.Stop();
			VatStatusChecker checker = Checker("Provider=PostgreSQL;Server=127.0.0.1;Port=" + port + ";Database=brak;UUI=backend;UPW=backend");
			Assert.Equal(2, checker.CheckStatus(Nip));
			Assert.StartsWith("Wystąpił nieoczekiwany wyjątek w bibliotece VATstatus XL. ", checker.KomunikatBledu);
			Assert.EndsWith("Exception while connecting; Connection refused", checker.KomunikatBledu);
		}
	}
}
