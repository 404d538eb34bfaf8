using System.IO;
using System.Reflection;
using Dalnerix.LORDAVEL.Internet;
using Xunit;

namespace Tests
{
	/// <summary>
	/// ImportujBanki itself stops at its key check (a licence check whose request comes from the
	/// hidden string store), so these tests begin behind it, with the downloads it makes.
	/// </summary>
	public class BankImportTests
	{
		private static byte[] PobierzDaneSlownikowe(string nazwa)
		{
			int port = Srodowisko.Port;
			ImportBankowKir import = new ImportBankowKir { NrKlucza = "1234-5678 AB" };
			MethodInfo pobierz = typeof(ImportBankowKir).GetMethod("PobierzDaneSlownikowe", BindingFlags.Instance | BindingFlags.NonPublic);
			return (byte[])pobierz.Invoke(import, new object[] { nazwa });
		}

		[Fact]
		public void BothDirectoriesComeBackAsServed()
		{
			Assert.Equal(File.ReadAllBytes(StandInServer.Serwer.Dane("Banki.xml")), PobierzDaneSlownikowe("Banki"));
			Assert.Equal(File.ReadAllBytes(StandInServer.Serwer.Dane("Filie.xml")), PobierzDaneSlownikowe("Filie"));
		}
	}
}
