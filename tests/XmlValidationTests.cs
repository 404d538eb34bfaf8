using System.IO;
using Dalnerix.LORDAVEL.Internet;
using Xunit;

namespace Tests
{
	public class XmlValidationTests
	{
		private static string Deklaracja(string kwota)
		{
			string plik = Path.GetTempFileName();
			// schemaLocation gives the xsd as an absolute file URI, so the validator can locate
			// the schema for the urn:test:deklaracja namespace.
			File.WriteAllText(plik, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n"
				+ "<Deklaracja xmlns=\"urn:test:deklaracja\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"urn:test:deklaracja "
				+ new System.Uri(Srodowisko.Plik("deklaracja.xsd")).AbsoluteUri + "\">\n  <NIP>5260001246</NIP>\n  <Kwota>" + kwota + "</Kwota>\n</Deklaracja>");
			return plik;
		}

		[Fact]
		public void AFileThatFitsItsSchemaGivesAnEmptyAnswer()
		{
			Assert.Equal("", new eDeklaracje().XMLValidate(Deklaracja("100.50")).Trim());
		}

		[Fact]
		public void ABreakOfTheSchemaGivesLineColumnAndNode()
		{
			string wynik = new eDeklaracje().XMLValidate(Deklaracja("sto"));
			Assert.Contains("Szczegóły: 4:", wynik);
			Assert.Contains("node Kwota", wynik);
		}
	}
}
