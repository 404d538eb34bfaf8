// Stand-in for the legacy e-declarations gateway (GateService, SOAP document/literal):
// sendDocument keeps the document and answers its reference number; requestUPO answers a kept
// document's receipt (UPO).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using StandIns;

namespace StandInServer
{
	public class Bramka : IUsluga
	{
		private const string Ns = "http://bramka.uslugi.example/";

		/// <summary>
		/// The folder of the documents received, one file REFID.xml each.
		/// </summary>
		private static string Folder => Path.Combine(Path.GetTempPath(), "GateService");

		public bool Obsluguje(HttpListenerRequest request)
		{
			return request.Url.AbsolutePath == "/GateService";
		}

		public void Obsluz(HttpListenerContext context)
		{
			XmlElement operacja = Soap.Operacja(context.Request);
			if (operacja.LocalName == "sendDocument")
				Soap.Odpowiedz(context, "<sendDocumentResponse xmlns=\"" + Ns + "\">" + Przyjmij(Convert.FromBase64String(Soap.Parametr(operacja, "document"))) + "</sendDocumentResponse>");
			else if (operacja.LocalName == "requestUPO")
				Soap.Odpowiedz(context, "<requestUPOResponse xmlns=\"" + Ns + "\">" + Potwierdz(Soap.Parametr(operacja, "refId"), context.Request.Url) + "</requestUPOResponse>");
			else
				Soap.Blad(context, "soap:Client", "Unknown operation " + operacja.LocalName);
		}

		/// <summary>
		/// A well-formed document is kept under the number taken from its content (status 100); any
		/// other gets status 408 and no number.
		/// </summary>
		private static string Przyjmij(byte[] dokument)
		{
			try
			{
				using (MemoryStream strumien = new MemoryStream(dokument))
					new XmlDocument().Load(strumien);
			}
			catch (XmlException e)
			{
				return "<status>408</status><statusOpis>" + Soap.Escape("Dokument zawiera błędy uniemożliwiające jego przetworzenie: " + e.Message) + "</statusOpis>";
			}
			string refId = Potwierdzenie.NumerReferencyjny(dokument);
			Directory.CreateDirectory(Folder);
			File.WriteAllBytes(Path.Combine(Folder, refId + ".xml"), dokument);
			return "<refId>" + refId + "</refId><status>100</status><statusOpis>" + Potwierdzenie.Przyjety + "</statusOpis>";
		}

		private static string Potwierdz(string refId, Uri adres)
		{
			string plik = Path.Combine(Folder, refId + ".xml");
			if (!File.Exists(plik))
				return "<status>300</status><statusOpis>" + Soap.Escape(Potwierdzenie.BrakDokumentu + " " + refId) + "</statusOpis>";
			string upo = Potwierdzenie.Zbuduj(refId, adres.GetLeftPart(UriPartial.Path), File.GetLastWriteTime(plik), File.ReadAllBytes(plik));
			return "<upo>" + Soap.Escape(upo) + "</upo><status>200</status><statusOpis>" + Potwierdzenie.Gotowe + "</statusOpis>";
		}
	}
}
