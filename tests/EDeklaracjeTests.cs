using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Dalnerix.LORDAVEL.Internet;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Certificates, declaration send and receipt, JPK upload and status, through eDeklaracje.
	/// </summary>
	public class EDeklaracjeTests
	{
		/// <summary>
		/// Lazy, so certmgr and the store import run once per test run, whichever class asks first.
		/// </summary>
		private static readonly Lazy<X509Certificate2> certyfikat = new Lazy<X509Certificate2>(() =>
		{
			// certmgr puts the key into Mono's key pair store; the certificate goes into the store
			// that X509Store(StoreLocation.CurrentUser) opens on Mono ("MY", a name certmgr refuses).
			ProcessStartInfo certmgr = new ProcessStartInfo("certmgr", "-importKey -c -p test My \"" + Srodowisko.Plik("podpis.pfx") + "\"")
			{ UseShellExecute = false, RedirectStandardOutput = true };
			using (Process p = Process.Start(certmgr))
			{
				// Standard output is read to the end before waiting, so a full pipe cannot stall
				// certmgr before it exits.
				p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				Assert.Equal(0, p.ExitCode);
			}
			X509Certificate2 cert = new X509Certificate2(Srodowisko.Plik("podpis.cer"));
			X509Store store = new X509Store(StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadWrite);
			store.Add(cert);
			store.Close();
			return cert;
		});

		/// <summary>
		/// The test certificate, its key imported, in the CurrentUser store.
		/// </summary>
		public static X509Certificate2 Certyfikat => certyfikat.Value;

		public static string Deklaracja => File.ReadAllText(Srodowisko.Plik("deklaracja.xml"));

		public static string NowyKatalog()
		{
			// A fresh directory per test, so receipt file names start free and no earlier file is
			// counted.
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "edeklaracje_" + Guid.NewGuid().ToString("N"))).FullName;
		}

		[Fact]
		public void ASignedDeclarationIsSentAndItsReceiptSavedUnderAFreeName()
		{
			eDeklaracje e = new eDeklaracje();
			string[] wyslanie = e.SendToWebService(Deklaracja, Certyfikat.Thumbprint).Split('\n');
			string refId = wyslanie[0];
			// The reference is 32 lower-case hex digits.
			Assert.Matches("^[0-9a-f]{32}$", refId);
			Assert.Equal("100", wyslanie[1]);

			string katalog = NowyKatalog();
			string upo = e.PobierzUPO(refId, katalog);
			Assert.StartsWith("200\n", upo);
			// The receipt's lines end in "\r\n".
			Assert.Contains("<NIP>5260001246</NIP>\r\n", upo);
			Assert.Contains("<Identyfikator>" + refId + "</Identyfikator>\r\n", upo);
			Assert.Contains("<Typ>Deklaracja</Typ>\r\n", upo);
			Assert.Contains("<PelnaNazwa>Podatnik Testowy Sp. z o.o.</PelnaNazwa>", File.ReadAllText(Path.Combine(katalog, refId + ".xml")));

			Assert.StartsWith("200\n", e.PobierzUPO(refId, katalog));
			Assert.True(File.Exists(Path.Combine(katalog, refId + "(2).xml")));
		}

		[Fact]
		public void AnUnknownThumbprintOrReceiptGivesNoDocument()
		{
			// A thumbprint that no certificate in the store has ends in "ERROR: " rather than a
			// reference.
			Assert.StartsWith("ERROR: ", new eDeklaracje().SendToWebService(Deklaracja, "00" + Certyfikat.Thumbprint));

			string katalog = NowyKatalog();
			// An unknown reference gives 300 and leaves the directory empty.
			Assert.StartsWith("300\n", new eDeklaracje().PobierzUPO("0123456789abcdef0123456789abcdef", katalog));
			Assert.Empty(Directory.GetFiles(katalog));
		}

		[Fact]
		public void AnUploadOfTwoFilesGivesAReferenceWhoseStatusListsThem()
		{
			string wymiana = NowyKatalog(), message;
			// Several files go in one argument, joined by '|'.
			string numer = new eDeklaracje().UploadFiles(true, wymiana, Srodowisko.Plik("jpk.xml") + "|" + Srodowisko.Plik("deklaracja.xml"), true, out message);
			Assert.Equal("", message);

			string[] status = new eDeklaracje().CheckStatus(true, wymiana, numer).Split('\n');
			Assert.Equal("200", status[0]);
			Assert.Equal("<Identyfikator>" + numer + "</Identyfikator>\r", status[13]);
			Assert.Equal("<NazwaFormularza>deklaracja.xml</NazwaFormularza>\r", status[15]);
			Assert.Equal("<NazwaFormularza>jpk.xml</NazwaFormularza>\r", status[16]);

			Assert.StartsWith("300\n", new eDeklaracje().CheckStatus(true, wymiana, "0" + numer));
		}

		[Fact]
		public void AnUploadWithAMissingFileGivesTheErrorAndItsMessage()
		{
			string wymiana = NowyKatalog(), message, brak = Path.Combine(wymiana, "brak.xml");
			string wynik = new eDeklaracje().UploadFiles(false, wymiana, Srodowisko.Plik("jpk.xml") + "|" + brak, false, out message);
			Assert.Equal("ERROR: " + message, wynik);
			// The message is the HTTP code and the service's text, and that text names the missing
			// path.
			Assert.StartsWith("Kod błędu: 404 Komunikat błędu: ", message);
			Assert.Contains(brak, message);
		}

		[Fact]
		public void TheCertificateListHoldsTheTestCertificateAsItsFileShowsIt()
		{
			string lista = new eDeklaracje().ShowCertificates();
			string plik = new eDeklaracje().GetCert(Srodowisko.Plik("podpis.cer"));
			// One line per certificate: subject, issuer, expiry and thumbprint, separated by tabs
			// and ending in '\n'.
			Assert.Equal(Certyfikat.Subject + "\t" + Certyfikat.Issuer + "\t" + Certyfikat.GetExpirationDateString() + "\t" + Certyfikat.Thumbprint + "\n", plik);
			Assert.Contains(plik, lista);
		}
	}
}
