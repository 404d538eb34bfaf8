// Stand-in for the information service (WCF, basicHttpBinding, /IServices/Information) reached
// through http_proxy: GetNewInfoWszystko(customerId, hash, fromDate) is true when a notice in
// dane/informacje.txt is newer than fromDate; GetNewMessagesNumber(infoName, fromDate) counts the
// notices of that kind newer than fromDate. A line of the file: date, kind and title, tab-separated.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;

namespace StandInServer
{
	public class Informacje : IUsluga
	{
		public bool Obsluguje(HttpListenerRequest request)
		{
			return request.Url.AbsolutePath.Equals("/IServices/Information", StringComparison.OrdinalIgnoreCase);
		}

		public void Obsluz(HttpListenerContext context)
		{
			XmlElement operacja = Soap.Operacja(context.Request);
			DateTime od = Data(Soap.Parametr(operacja, "fromDate"));
			var nowsze = File.ReadAllLines(Serwer.Dane("informacje.txt"))
				.Where(l => l.Trim() != "")
				.Select(l => l.Split('\t'))
				.Where(p => Data(p[0]) > od);

			string wynik;
			if (operacja.LocalName == "GetNewInfoWszystko")
				wynik = XmlConvert.ToString(nowsze.Any());
			else if (operacja.LocalName == "GetNewMessagesNumber")
				wynik = XmlConvert.ToString(nowsze.Count(p => p[1] == Soap.Parametr(operacja, "infoName")));
			else
			{
				Soap.Blad(context, "soap:Client", "Nieznana operacja " + operacja.LocalName);
				return;
			}

			Soap.Odpowiedz(context, "<" + operacja.LocalName + "Response xmlns=\"http://tempuri.org/\"><" + operacja.LocalName + "Result>"
				+ wynik + "</" + operacja.LocalName + "Result></" + operacja.LocalName + "Response>");
		}

		private static DateTime Data(string tekst)
		{
			return XmlConvert.ToDateTime(tekst, XmlDateTimeSerializationMode.Unspecified);
		}
	}
}
