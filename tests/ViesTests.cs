using Dalnerix.LORDAVEL.Internet;
using Xunit;

namespace Tests
{
	public class ViesTests
	{
		public ViesTests()
		{
			// Runs before every test, so the server and proxy are up before the first call.
			_ = Srodowisko.Port;
		}

		[Fact]
		public void ARegisteredNumberIsValidWithItsNameAndTrimmedAddress()
		{
			VIES vies = new VIES();
			// A blank country code falls back to PL; spaces and hyphens leave the number.
			Assert.Equal(0, vies.CheckVatNumber(" ", "583-123-45 66"));
			Assert.Equal(1, vies.VatNumberState);
			Assert.Equal("Przedsiębiorstwo Handlowe Jantar Sp. z o.o.", vies.CntName);
			// The address lines are joined by '\n' after trimming.
			Assert.Equal("ul. Bursztynowa 12 lok. 4\n80-210 Gdańsk", vies.CntAdress);
			Assert.Equal("", vies.ErrorMessage);
		}

		[Fact]
		public void EmptyInputGivesOneAndTheOwnErrorMarkerWithoutACall()
		{
			// The stand-in would answer this country code with a fault (2): 1 shows no call was made.
			VIES vies = new VIES();
			Assert.Equal(1, vies.CheckVatNumber("XX", " - "));
			Assert.Equal("WlasneBledy", vies.ErrorMessage);
			// A null number is empty input too, and it is refused before any call.
			Assert.Equal(1, vies.CheckVatApproxNumber("XX", null, "PL", "9471230015"));
			Assert.Equal("WlasneBledy", vies.ErrorMessage);
		}

		[Fact]
		public void AnInvalidInputFaultGivesTwoAndItsMessage()
		{
			VIES vies = new VIES();
			Assert.Equal(2, vies.CheckVatNumber("XX", "123456789"));
			Assert.Equal("Błedny parametr wejściowy!", vies.ErrorMessage);
			// A '#' in the number makes the service answer with the invalid-input fault.
			Assert.Equal(2, vies.CheckVatApproxNumber("PL", "58312#4566", "DE", "123456789"));
			Assert.Equal("Błedny parametr wejściowy!", vies.ErrorMessage);
		}

		[Fact]
		public void TheApproximateCheckKeepsTheRequestIdentifierAndThePlainCheckClearsIt()
		{
			VIES vies = new VIES();
			Assert.Equal(0, vies.CheckVatApproxNumber("CZ", "28765432", "PL", "9471230015"));
			Assert.Equal(1, vies.VatNumberState);
			Assert.Equal("Vltava Stavby a.s.", vies.CntName);
			Assert.Equal("Na Příkopě 14\n110 00 Praha 1", vies.CntAdress);
			Assert.StartsWith("WAPI", vies.RequestIdentifier);
			Assert.Equal(0, vies.CheckVatNumber("CZ", "28765432"));
			// The plain check clears the identifier that the approximate check left.
			Assert.Equal("", vies.RequestIdentifier);
		}
	}
}
