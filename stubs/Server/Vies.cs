// Stand-in for the EU VIES VAT number check (SOAP service checkVatService: checkVat and
// checkVatApprox). Registered numbers are read from dane/vies.txt: one number a line, tab-separated
// country code, number, name, then the address lines (the last one: postal code and city).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace StandInServer
{
	public class Vies : IUsluga
	{
		private const string Ns = "urn:ec.europa.eu:taxud:vies:services:checkVat:types";

		private static readonly string[] Kraje =
		{
			"AT", "BE", "BG", "CY", "CZ", "DE", "DK", "EE", "EL", "ES", "FI", "FR", "HR", "HU", "IE", "IT",
			"LT", "LU", "LV", "MT", "NL", "PL", "PT", "RO", "SE", "SI", "SK", "XI"
		};

		private int zapytania;

		public bool Obsluguje(HttpListenerRequest request)
		{
			return request.Url.AbsolutePath == "/taxation_customs/vies/services/checkVatService";
		}

		public void Obsluz(HttpListenerContext context)
		{
			XmlElement operacja = Soap.Operacja(context.Request);
			string kraj = Soap.Parametr(operacja, "countryCode") ?? "";
			string numer = Soap.Parametr(operacja, "vatNumber") ?? "";
			if (!Kraje.Contains(kraj) || !Regex.IsMatch(numer, "^[0-9A-Za-z+*]+$"))
			{
				Soap.Blad(context, "soap:Server", "INVALID_INPUT");
				return;
			}

			string[] wpis = File.ReadLines(Serwer.Dane("vies.txt"), Encoding.UTF8)
				.Select(l => l.Split('\t'))
				.FirstOrDefault(p => p.Length > 3 && p[0] == kraj && p[1].Equals(numer, StringComparison.OrdinalIgnoreCase));
			string nazwa = wpis == null ? "" : wpis[2];
			// Every address line ends in a line feed, the last one too.
			string adres = wpis == null ? "" : string.Concat(wpis.Skip(3).Select(l => l + "\n"));

			// requestDate is the proxy's return value, its results[0]; the reader takes the elements by name.
			StringBuilder odpowiedz = new StringBuilder();
			Element(odpowiedz, "requestDate", DateTime.Today.ToString("yyyy-MM-dd"));
			Element(odpowiedz, "countryCode", kraj);
			Element(odpowiedz, "vatNumber", numer);
			if (operacja.LocalName == "checkVatApprox")
			{
				Element(odpowiedz, "traderName", nazwa);
				Element(odpowiedz, "valid", wpis == null ? "false" : "true");
				Element(odpowiedz, "traderAddress", adres);
				// Trader details given with the request are matched against the registered ones:
				// 1 matches, 2 does not, 3 not given so not processed.
				string[] ostatnia = wpis == null ? new string[0] : wpis[wpis.Length - 1].Split(new[] { ' ' }, 2);
				Element(odpowiedz, "traderNameMatch", Zgodnosc(Soap.Parametr(operacja, "traderName"), wpis == null ? null : nazwa));
				Element(odpowiedz, "traderCompanyTypeMatch", Zgodnosc(Soap.Parametr(operacja, "traderCompanyType"), null));
				Element(odpowiedz, "traderStreetMatch", Zgodnosc(Soap.Parametr(operacja, "traderStreet"), wpis == null || wpis.Length < 5 ? null : wpis[3]));
				Element(odpowiedz, "traderPostcodeMatch", Zgodnosc(Soap.Parametr(operacja, "traderPostcode"), ostatnia.FirstOrDefault()));
				Element(odpowiedz, "traderCityMatch", Zgodnosc(Soap.Parametr(operacja, "traderCity"), ostatnia.Skip(1).FirstOrDefault()));
				// A request identifier is made only for a requester.
				bool zPytajacym = !string.IsNullOrEmpty(Soap.Parametr(operacja, "requesterCountryCode")) && !string.IsNullOrEmpty(Soap.Parametr(operacja, "requesterVatNumber"));
				Element(odpowiedz, "requestIdentifier", zPytajacym ? "WAPI" + DateTime.Today.ToString("yyyyMMdd") + (++zapytania).ToString("D8") : "");
			}
			else
			{
				Element(odpowiedz, "valid", wpis == null ? "false" : "true");
				Element(odpowiedz, "name", nazwa);
				Element(odpowiedz, "address", adres);
			}
			Soap.Odpowiedz(context, "<" + operacja.LocalName + "Response xmlns=\"" + Ns + "\">" + odpowiedz + "</" + operacja.LocalName + "Response>");
		}

		private static string Zgodnosc(string podane, string zapisane)
		{
			if (string.IsNullOrEmpty(podane))
				return "3";
			return string.Equals(podane.Trim(), zapisane, StringComparison.OrdinalIgnoreCase) ? "1" : "2";
		}

		private static void Element(StringBuilder xml, string nazwa, string wartosc)
		{
			xml.Append("<" + nazwa + ">" + Soap.Escape(wartosc) + "</" + nazwa + ">");
		}
	}
}
