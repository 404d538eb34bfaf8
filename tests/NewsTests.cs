using System.Net;
using System.ServiceModel;
using Dalnerix.LORDAVEL.Internet;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Dates are seconds since 1990-01-01, as the ERP passes them; the notices are the stand-in's
	/// dane/informacje.txt (the newest RRW on 2024-02-15, the newest of all on 2024-06-10).
	/// </summary>
	public class NewsTests
	{
		private const int Styczen2024 = 1072915200;
		private const int Marzec2024 = 1078099200;
		private const int Lipiec2024 = 1088640000;

		[Fact]
		public void ADateBeforeTheNewestNoticeGivesOneAndAfterItZero()
		{
			int port = Srodowisko.Port;
			InformationWszystkoPL informacje = new InformationWszystkoPL();
			Assert.Equal(1, informacje.GetNewInfoWszystkoFromDate(Styczen2024));
			Assert.Equal(1, informacje.GetNewWazneInfoFromDate(Styczen2024));
			Assert.Equal(0, informacje.GetNewInfoWszystkoFromDate(Lipiec2024));
			Assert.Equal(0, informacje.GetNewWazneInfoFromDate(Lipiec2024));
		}

		[Fact]
		public void OnlyRrwNoticesCountAsImportant()
		{
			int port = Srodowisko.Port;
			InformationWszystkoPL informacje = new InformationWszystkoPL();
			Assert.Equal(1, informacje.GetNewInfoWszystkoFromDate(Marzec2024));
			Assert.Equal(0, informacje.GetNewWazneInfoFromDate(Marzec2024));
		}

		[Fact]
		public void AnUnreachableServiceGivesZeroForNewsAndLetsTheErrorOutForImportantNews()
		{
			int port = Srodowisko.Port;
			IWebProxy proxy = WebRequest.DefaultWebProxy;
			// Nothing listens on port 1 of 127.0.0.1: the request is refused there.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1/");
			try
			{
				InformationWszystkoPL informacje = new InformationWszystkoPL();
				Assert.Equal(0, informacje.GetNewInfoWszystkoFromDate(Styczen2024));
				Assert.ThrowsAny<CommunicationException>(() => informacje.GetNewWazneInfoFromDate(Styczen2024));
			}
			finally
			{
				WebRequest.DefaultWebProxy = proxy;
			}
		}
	}
}
