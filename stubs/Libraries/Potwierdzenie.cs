// Stand-in part shared by the Dalnerix.EDeclarations and SAFStorage stand-ins and the gateway
// service of the stand-in server (linked into it): the reference number of a received document and
// its receipt (UPO), whose elements are the ones the library reads, filled from the document.
using System;
using System.Security.Cryptography;
using System.Xml;

namespace StandIns
{
	internal static class Potwierdzenie
	{
		public const string Przyjety = "Rozpoczęto przetwarzanie dokumentu";
		public const string Gotowe = "Przetwarzanie dokumentu zakończone poprawnie, pobierz UPO";
		public const string BrakDokumentu = "Brak dokumentu";

		/// <summary>
		/// The reference number taken from the content: its MD5 digest in lower-case hex.
		/// </summary>
		public static string NumerReferencyjny(byte[] tresc)
		{
			using (MD5 md5 = MD5.Create())
				return BitConverter.ToString(md5.ComputeHash(tresc)).Replace("-", "").ToLowerInvariant();
		}

		/// <summary>
		/// The receipt of a document received at adresZlozenia at the time wplyw under the number
		/// identyfikator: the form's fields and the filer's from the document, the receiving system,
		/// the document's SHA-256 digest as its new data, and one NazwaFormularza per name given
		/// (the form's system code when none is given).
		/// </summary>
		public static string Zbuduj(string identyfikator, string adresZlozenia, DateTime wplyw, byte[] tresc, params string[] nazwyFormularzy)
		{
			XmlDocument dokument = new XmlDocument();
			using (System.IO.MemoryStream strumien = new System.IO.MemoryStream(tresc))
				dokument.Load(strumien);
			XmlElement kod = Element(dokument, "KodFormularza");
			if (nazwyFormularzy.Length == 0)
				nazwyFormularzy = new[] { kod == null ? "" : kod.GetAttribute("kodSystemowy") != "" ? kod.GetAttribute("kodSystemowy") : kod.InnerText };
			string pelnaNazwa = Tekst(dokument, "PelnaNazwa");
			if (pelnaNazwa == "")
				pelnaNazwa = (Tekst(dokument, "ImiePierwsze") + " " + Tekst(dokument, "Nazwisko")).Trim();

			XmlDocument upo = new XmlDocument();
			XmlElement korzen = (XmlElement)upo.AppendChild(upo.CreateElement("Potwierdzenie"));
			Dodaj(korzen, "KodFormularza", kod == null ? "" : kod.InnerText);
			Dodaj(korzen, "WariantFormularza", Tekst(dokument, "WariantFormularza"));
			Dodaj(korzen, "CelZlozenia", Tekst(dokument, "CelZlozenia"));
			Dodaj(korzen, "DataWplywu", wplyw.ToString("yyyy-MM-dd"));
			Dodaj(korzen, "CzasWplywu", wplyw.ToString("HH:mm:ss"));
			Dodaj(korzen, "SystemOpisujacy", (kod ?? dokument.DocumentElement).NamespaceURI);
			Dodaj(korzen, "SystemInformatyczny", Environment.MachineName);
			using (SHA256 sha = SHA256.Create())
				Dodaj(korzen, "NoweDane", Convert.ToBase64String(sha.ComputeHash(tresc)));
			Dodaj(korzen, "AdresZlozenia", adresZlozenia);
			Dodaj(korzen, "NIP", Tekst(dokument, "NIP"));
			Dodaj(korzen, "PelnaNazwa", pelnaNazwa);
			Dodaj(korzen, "Identyfikator", identyfikator);
			Dodaj(korzen, "Typ", dokument.DocumentElement.LocalName);
			foreach (string nazwa in nazwyFormularzy)
				Dodaj(korzen, "NazwaFormularza", nazwa);
			return upo.OuterXml;
		}

		private static XmlElement Element(XmlDocument dokument, string nazwa)
		{
			return (XmlElement)dokument.GetElementsByTagName(nazwa, "*")[0];
		}

		private static string Tekst(XmlDocument dokument, string nazwa)
		{
			XmlElement element = Element(dokument, nazwa);
			return element == null ? "" : element.InnerText;
		}

		private static void Dodaj(XmlElement korzen, string nazwa, string tekst)
		{
			korzen.AppendChild(korzen.OwnerDocument.CreateElement(nazwa)).InnerText = tekst;
		}
	}
}
