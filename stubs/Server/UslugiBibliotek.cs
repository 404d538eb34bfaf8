// Stand-in for the library service (UslugiWrnty.asmx) that the library asks whether a module is
// current and downloads it from. It holds a library under a name whose last part, with ".dll",
// names a file in dane/ (01_Cloud/LORDAVEL.Internet.WS.VATStatus: the VAT status module that the
// build places there); the library's version is its assembly version.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml;

namespace StandInServer
{
	public class UslugiBibliotek : IUsluga
	{
		private const string Ns = "http://uslugi.example/";

		public bool Obsluguje(HttpListenerRequest request)
		{
			return request.Url.AbsolutePath.EndsWith("/UslugiWrnty.asmx", StringComparison.OrdinalIgnoreCase);
		}

		public void Obsluz(HttpListenerContext context)
		{
			XmlElement operacja = Soap.Operacja(context.Request);
			string nazwa = Soap.Parametr(operacja, "nazwa");
			string plik = Serwer.Dane(Path.GetFileName(nazwa ?? "") + ".dll");
			bool jest = nazwa != null && File.Exists(plik);
			if (operacja.LocalName == "WeryfikujBibliotekeUslugiXL")
			{
				string odpowiedz;
				if (!jest)
					odpowiedz = "<KomunikatUzytkownika>" + Soap.Escape("Usługa nie udostępnia biblioteki " + nazwa + ".") + "</KomunikatUzytkownika>";
				else
				{
					string wersja = AssemblyName.GetAssemblyName(plik).Version.ToString();
					odpowiedz = wersja == Soap.Parametr(operacja, "wersja") ? "<Wynik>OK</Wynik>" : "<NowaWersja>" + wersja + "</NowaWersja>";
				}
				Soap.Odpowiedz(context, "<WeryfikujBibliotekeUslugiXLResponse xmlns=\"" + Ns + "\"><WeryfikujBibliotekeUslugiXLResult><Biblioteka xmlns=\"\">"
					+ odpowiedz + "</Biblioteka></WeryfikujBibliotekeUslugiXLResult></WeryfikujBibliotekeUslugiXLResponse>");
			}
			else if (operacja.LocalName == "PobierzBibliotekeUslugi" && jest)
				Soap.Odpowiedz(context, "<PobierzBibliotekeUslugiResponse xmlns=\"" + Ns + "\"><PobierzBibliotekeUslugiResult>"
					+ Convert.ToBase64String(File.ReadAllBytes(plik)) + "</PobierzBibliotekeUslugiResult></PobierzBibliotekeUslugiResponse>");
			else
				Soap.Blad(context, "soap:Client", "Usługa nie udostępnia biblioteki " + nazwa + " (" + operacja.LocalName + ").");
		}
	}
}
