using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Dalnerix.LORDAVEL.Internet;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The cloud variants (through the remote desktop's client) and the legacy gateway calls.
	/// </summary>
	public class EDeklaracjeChmuraBramkaTests
	{
		private const string Bramka = "http://bramka.uslugi.example/GateService";

		private static eDeklaracje Chmura()
		{
			eDeklaracje e = new eDeklaracje();
			e.SetXlCloud(true);
			return e;
		}

		[Fact]
		public void ACloudSendAndReceiptLandTheReceiptOnTheClientUnderAFreeName()
		{
			// Reading Certyfikat imports the test certificate and its key once, before the send
			// has to find them.
			_ = EDeklaracjeTests.Certyfikat;
			// The answer is the reference on its first line and the status code on its second.
			string[] wyslanie = Chmura().SendToWebService(EDeklaracjeTests.Deklaracja, "").Split('\n');
			Assert.Equal("100", wyslanie[1]);

			string katalog = EDeklaracjeTests.NowyKatalog(), refId = wyslanie[0];
			Assert.StartsWith("200\n", Chmura().PobierzUPO(refId, katalog));
			Assert.Contains("<NIP>5260001246</NIP>", File.ReadAllText(Path.Combine(katalog, refId + ".xml")));
			// The first receipt already took refId.xml, so the second one for the same reference
			// goes to refId(2).xml.
			Assert.StartsWith("200\n", Chmura().PobierzUPO(refId, katalog));
			Assert.True(File.Exists(Path.Combine(katalog, refId + "(2).xml")));
		}

		[Fact]
		public void ACloudUploadAnswersTheReferenceOrTheClientsFailure()
		{
			string wymiana = EDeklaracjeTests.NowyKatalog(), message;
			string numer = Chmura().UploadFiles(true, wymiana, Srodowisko.Plik("jpk.xml"), false, out message);
			Assert.Equal("", message);
			// The status is asked of a plain instance, with the reference that the cloud upload
			// gave.
			Assert.StartsWith("200\n", new eDeklaracje().CheckStatus(true, wymiana, numer));

			string wynik = Chmura().UploadFiles(true, wymiana, Path.Combine(wymiana, "brak.xml"), false, out message);
			// A failed upload returns "ERROR: " followed by the same text it puts in message.
			Assert.Equal("ERROR: " + message, wynik);
			Assert.StartsWith("Wysyłka nie powiodła się. Kod statusu: NotFound. Komunikat: Nie znaleziono pliku", message);
		}

		[Fact]
		public void SignXmlCarriesTheDeclarationAndItsDigest()
		{
			string podpis = new eDeklaracje().SignXml(EDeklaracjeTests.Deklaracja, EDeklaracjeTests.Certyfikat.Subject, "");
			XmlDocument dokument = new XmlDocument { PreserveWhitespace = true };
			dokument.LoadXml(podpis);
			XmlNamespaceManager ns = new XmlNamespaceManager(dokument.NameTable);
			ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
			XmlElement obiekt = (XmlElement)dokument.SelectSingleNode("/ds:Signature/ds:Object[@Id='document']", ns);
			// The declaration keeps its own namespace, so it is matched by local name.
			Assert.Equal("5260001246", obiekt.SelectSingleNode("*[local-name()='Deklaracja']//*[local-name()='NIP']").InnerText);

			SignedXml sprawdzenie = new SignedXml(dokument);
			sprawdzenie.LoadXml(dokument.DocumentElement);
			// With no argument, CheckSignature takes the key from the signature's KeyInfo, so this
			// passes only when the signature embeds it.
			Assert.True(sprawdzenie.CheckSignature());

			// A subject that matches no certificate gives an empty string.
			Assert.Equal("", new eDeklaracje().SignXml(EDeklaracjeTests.Deklaracja, "CN=Nikt", ""));
		}

		[Fact]
		public void TheSignedPropertiesNameAnIssuerWithMarkupAndALongSerialAsXmlDsigWantsThem()
		{
			// Issuer "CN="Jan Nowak <biuro>", O=Kowalski & Syn, C=PL", serial 54ED9BBE...8A64 (20 bytes).
			X509Certificate2 cert = new X509Certificate2(Srodowisko.Plik("wystawca.cer"));
			XmlDocument wlasciwosci = new XmlDocument();
			wlasciwosci.LoadXml(new SignedXmlExt(cert).QualifyingProperties);
			Assert.Equal(cert.Issuer, wlasciwosci.GetElementsByTagName("X509IssuerName", SignedXml.XmlDsigNamespaceUrl)[0].InnerText);
			// XML-DSig wants the serial as a decimal integer; twenty bytes exceed a long, so the
			// conversion needs arbitrary precision.
			Assert.Equal("484854068489698380158381081857235916683748936292",
				wlasciwosci.GetElementsByTagName("X509SerialNumber", SignedXml.XmlDsigNamespaceUrl)[0].InnerText);
		}

		[Fact]
		public void ALegacySendAndPobierzUPO2SaveTheReceiptUnderPrefixAndRefId()
		{
			_ = Srodowisko.Port;
			string podmiot = EDeklaracjeTests.Certyfikat.Subject;
			string podpis = new eDeklaracje().SignXml(EDeklaracjeTests.Deklaracja, podmiot, "");
			string[] wyslanie = new eDeklaracje().SendToWebService(podpis, podmiot, "").Split('\n');
			Assert.Equal("100", wyslanie[1]);

			string prefiks = Path.Combine(EDeklaracjeTests.NowyKatalog(), "UPO_"), refId = wyslanie[0];
			Assert.StartsWith("200\n", new eDeklaracje().PobierzUPO2(Bramka, refId, prefiks));
			Assert.Contains("<Identyfikator>" + refId + "</Identyfikator>", File.ReadAllText(prefiks + refId));

			// An unknown reference gives 300 and writes no file under the prefix.
			Assert.StartsWith("300\n", new eDeklaracje().PobierzUPO2(Bramka, "0" + refId, prefiks));
			Assert.False(File.Exists(prefiks + "0" + refId));
		}
	}
}
