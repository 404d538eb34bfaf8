// Stand-in for the banks and branches directory services (BankiWrnty.asmx, OddzialyWrnty.asmx):
// PobierzDaneSlownikowe(nrKlucza, adresIP, parametr1, parametr2) answers with the directory file,
// dane/Banki.xml or dane/Filie.xml, as it lies (code page 852), base64-encoded.
using System;
using System.IO;
using System.Net;
using System.Xml;

namespace StandInServer
{
	public class DaneSlownikowe : IUsluga
	{
		private static string Plik(HttpListenerRequest request)
		{
			if (request.Url.AbsolutePath.EndsWith("/BankiWrnty.asmx", StringComparison.OrdinalIgnoreCase))
				return "Banki.xml";
			if (request.Url.AbsolutePath.EndsWith("/OddzialyWrnty.asmx", StringComparison.OrdinalIgnoreCase))
				return "Filie.xml";
			return null;
		}

		public bool Obsluguje(HttpListenerRequest request)
		{
			return Plik(request) != null;
		}

		public void Obsluz(HttpListenerContext context)
		{
			XmlElement operacja = Soap.Operacja(context.Request);
			if (operacja.LocalName != "PobierzDaneSlownikowe")
			{
				Soap.Blad(context, "soap:Client", "Nieznana operacja " + operacja.LocalName);
				return;
			}

			byte[] dane = File.ReadAllBytes(Serwer.Dane(Plik(context.Request)));
			Soap.Odpowiedz(context, "<PobierzDaneSlownikoweResponse xmlns=\"http://uslugi.example/\"><PobierzDaneSlownikoweResult>"
				+ Convert.ToBase64String(dane) + "</PobierzDaneSlownikoweResult></PobierzDaneSlownikoweResponse>");
		}
	}
}
