// Stand-in for the exchange rates service (KursyWalutNBP.asmx): PobierzKursyZDnia(tableCode, day)
// answers with the table of that code in force on that day, read from dane/kursy_<code>.xml.
// A table is in force from its day (data_poz) until the next one, so a day without its own table
// (a holiday) gets the one before it; a day before every table of that code gets an empty answer.
using System;
using System.IO;
using System.Net;
using System.Xml;

namespace StandInServer
{
	public class Kursy : IUsluga
	{
		public bool Obsluguje(HttpListenerRequest request)
		{
			return request.Url.AbsolutePath.EndsWith("/KursyWalutNBP.asmx", StringComparison.OrdinalIgnoreCase);
		}

		public void Obsluz(HttpListenerContext context)
		{
			XmlElement operacja = Soap.Operacja(context.Request);
			string kod = Soap.Parametr(operacja, "tableCode") ?? "";
			string dzien = (Soap.Parametr(operacja, "day") ?? "").Split('T')[0];

			XmlElement tabela = null;
			string plik = Serwer.Dane("kursy_" + kod + ".xml");
			if (File.Exists(plik))
			{
				XmlDocument tabele = new XmlDocument();
				tabele.Load(plik);
				foreach (XmlElement t in tabele.DocumentElement.SelectNodes("tabela"))
				{
					string data = t.SelectSingleNode("data_poz").InnerText;
					if (string.CompareOrdinal(data, dzien) <= 0
						&& (tabela == null || string.CompareOrdinal(data, tabela.SelectSingleNode("data_poz").InnerText) > 0))
						tabela = t;
				}
			}

			// The table's own elements stay in no namespace, as the service's caller reads them.
			Soap.Odpowiedz(context, "<u:PobierzKursyZDniaResponse xmlns:u=\"http://uslugi.example/\">"
				+ (tabela == null ? "" : "<u:PobierzKursyZDniaResult>" + tabela.OuterXml + "</u:PobierzKursyZDniaResult>")
				+ "</u:PobierzKursyZDniaResponse>");
		}
	}
}
