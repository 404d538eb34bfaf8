using Dalnerix.LORDAVEL.Internet;
using Xunit;

namespace Tests
{
	/// <summary>
	/// SmsWebService against the stand-in's SMS service (data: stubs/Server/dane/sms_*.txt). The service
	/// keeps one session, so these tests stay in one class, which xunit runs one test at a time.
	/// </summary>
	public class SmsTests
	{
		public SmsTests()
		{
			// xunit builds the class anew for every test, so every test starts the server before
			// its first call.
			_ = Srodowisko.Port;
		}

		[Fact]
		public void AMessageWithinTheLimitIsAcceptedLowersTheLimitAndShowsInTheReports()
		{
			SmsWebService sms = new SmsWebService();
			Assert.True(sms.Login("10001", "4321", 1));
			int przed = sms.GetCustomerInfoLimit();
			int raporty = sms.GetReportsCount();
			Assert.True(sms.AddMessages("10001", "4321", 1, 7, "+48600100200", "Dostawa jutro", out int limit));
			// The out limit is the one after this message, one below the limit before it.
			Assert.Equal(przed - 1, limit);
			Assert.Equal(limit, sms.GetCustomerInfoLimit());
			Assert.Equal(raporty + 1, sms.GetReportsCount());
			// Report indexes start at zero, so the new report sits at the old count.
			Assert.Equal("7\t+48600100200\tDostawa jutro", sms.GetReport(raporty));
		}

		[Fact]
		public void AMessagePastTheLimitIsRefused()
		{
			SmsWebService sms = new SmsWebService();
			// AddMessages takes the credentials itself, with no Login before it.
			Assert.True(sms.AddMessages("10002", "1111", 3, 1, "+48500000001", "Pierwsza", out int limit));
			Assert.Equal(0, limit);
			// Account 10002 is at 0 after one message. The second is refused and the limit stays
			// 0.
			Assert.False(sms.AddMessages("10002", "1111", 3, 2, "+48500000002", "Druga", out limit));
			Assert.Equal(0, limit);
		}

		[Fact]
		public void SendersAndPaymentIdsListAsTheDataHoldThem()
		{
			SmsWebService sms = new SmsWebService();
			Assert.True(sms.Login("10001", "4321", 1));
			Assert.Equal(2, sms.GetSendersLength());
			Assert.Equal(new object[] { 1, "NOWAK", true, 2, "NOWAK-HURT", false },
				new object[] { sms.GetSenderId(0), sms.GetSender(0), sms.GetSenderAuthorized(0), sms.GetSenderId(1), sms.GetSender(1), sms.GetSenderAuthorized(1) });
			Assert.Equal(3, sms.GetPaymentServiceIdLength());
			Assert.Equal(new[] { "PRZELEW-24", "KARTA-PLATNICZA", "BLIK" },
				new[] { sms.GetPaymentServiceId(0), sms.GetPaymentServiceId(1), sms.GetPaymentServiceId(2) });
		}
	}
}
