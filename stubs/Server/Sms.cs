// Stand-in for the SMS service that the library's Svc proxy calls (SOAP at /Svc.asmx).
// Customers, their senders, the payment service ids and the packet cost come from dane/sms_*.txt;
// one session at a time (the last login; a failed one ends it); sender-name changes, orders,
// limits and the messages sent are kept while the server runs.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace StandInServer
{
	public class Sms : IUsluga
	{
		private const string Ns = "http://uslugi.example/sms/";

		private class Klient
		{
			public string Numer, Pin, Hash, Nazwa;
			public int Limit;
			public bool Autoryzowany;
			public DateTime ZmianaNazwy;
		}

		private class Nadawca
		{
			public string Klient, Nazwa;
			public int Id;
			public bool Autoryzowany;
		}

		private class Wiadomosc
		{
			public string Klient, Telefon, Tekst;
			public int LocalId;
		}

		private readonly List<Klient> klienci;
		private readonly List<Nadawca> nadawcy;
		private readonly string[] platnosci;
		private readonly decimal kosztPakietu;
		private readonly List<Wiadomosc> wyslane = new List<Wiadomosc>();
		private readonly List<string> zamowienia = new List<string>();
		private Klient zalogowany;

		public Sms()
		{
			klienci = Wiersze("sms_klienci.txt").Select(w => new Klient
			{
				Numer = w[0], Pin = w[1], Hash = w[2], Nazwa = w[3], Limit = int.Parse(w[4]),
				Autoryzowany = bool.Parse(w[5]), ZmianaNazwy = DateTime.Parse(w[6], CultureInfo.InvariantCulture)
			}).ToList();
			nadawcy = Wiersze("sms_nadawcy.txt").Select(w => new Nadawca
			{
				Klient = w[0], Id = int.Parse(w[1]), Nazwa = w[2], Autoryzowany = bool.Parse(w[3])
			}).ToList();
			platnosci = Wiersze("sms_platnosci.txt").Select(w => w[0]).ToArray();
			kosztPakietu = decimal.Parse(Wiersze("sms_pakiet.txt").Single()[0], CultureInfo.InvariantCulture);
		}

		private static IEnumerable<string[]> Wiersze(string plik)
		{
			return File.ReadAllLines(Serwer.Dane(plik), Encoding.UTF8)
				.Where(l => l.Trim() != "" && !l.StartsWith("#"))
				.Select(l => l.Split('\t'));
		}

		public bool Obsluguje(HttpListenerRequest request)
		{
			return request.Url.AbsolutePath == "/Svc.asmx";
		}

		public void Obsluz(HttpListenerContext context)
		{
			XmlElement op = Soap.Operacja(context.Request);
			string wynik, dodatek = "";
			try
			{
				switch (op.LocalName)
				{
					case "Login":
						wynik = Zaloguj(klienci.FirstOrDefault(k => k.Numer == Soap.Parametr(op, "customerNumber") && k.Pin == Soap.Parametr(op, "pin")), op);
						break;
					case "LoginHash":
						wynik = Zaloguj(klienci.FirstOrDefault(k => k.Hash == Soap.Parametr(op, "hash")), op);
						break;
					case "GetInfo":
						Klient klient = Sesja();
						wynik = "<Limit>" + klient.Limit + "</Limit><Name>" + Soap.Escape(klient.Nazwa) + "</Name><Auth>" + Logiczna(klient.Autoryzowany)
							+ "</Auth><SenderNameChangeDate>" + XmlConvert.ToString(klient.ZmianaNazwy, XmlDateTimeSerializationMode.RoundtripKind) + "</SenderNameChangeDate>";
						break;
					case "SetName":
						wynik = UstawNazwe(Sesja(), Soap.Parametr(op, "name")).ToString();
						break;
					case "AddOrder":
						wynik = Zamow(Sesja(), int.Parse(Soap.Parametr(op, "quantity")), decimal.Parse(Soap.Parametr(op, "totalCost"), CultureInfo.InvariantCulture), Soap.Parametr(op, "email")).ToString();
						break;
					case "GetPacketCost":
						wynik = kosztPakietu.ToString(CultureInfo.InvariantCulture);
						break;
					case "GetPaymentServiceId":
						wynik = string.Concat(platnosci.Select(p => "<string>" + Soap.Escape(p) + "</string>"));
						break;
					case "GetSenders":
						string numer = Sesja().Numer;
						wynik = string.Concat(nadawcy.Where(n => n.Klient == numer).Select(n => "<Sender><Id>" + n.Id + "</Id><Name>" + Soap.Escape(n.Nazwa)
							+ "</Name><Authorized>" + Logiczna(n.Autoryzowany) + "</Authorized></Sender>"));
						break;
					case "GetReports":
						wynik = Raporty(Sesja());
						break;
					case "AddMessages":
						List<Wiadomosc> przyjete = Wyslij(op, out int limit);
						wynik = string.Concat(przyjete.Select(w => "<SmsMessage><LocalId>" + w.LocalId + "</LocalId><Phone>" + Soap.Escape(w.Telefon)
							+ "</Phone><Text>" + Soap.Escape(w.Tekst) + "</Text></SmsMessage>"));
						dodatek = "<limit>" + limit + "</limit>";
						break;
					default:
						Soap.Blad(context, "soap:Client", "Unknown operation " + op.LocalName);
						return;
				}
			}
			catch (InvalidOperationException e)
			{
				Soap.Blad(context, "soap:Client", e.Message);
				return;
			}
			Soap.Odpowiedz(context, "<" + op.LocalName + "Response xmlns=\"" + Ns + "\"><" + op.LocalName + "Result>" + wynik + "</" + op.LocalName + "Result>"
				+ dodatek + "</" + op.LocalName + "Response>");
		}

		private static string Logiczna(bool wartosc)
		{
			return wartosc ? "true" : "false";
		}

		private Nadawca NadawcaKlienta(Klient klient, string senderId)
		{
			return klient == null ? null : nadawcy.FirstOrDefault(n => n.Klient == klient.Numer && n.Id.ToString() == senderId);
		}

		/// <summary>
		/// Opens the one session for the customer found, when the sender is theirs; a failed login ends it.
		/// </summary>
		private string Zaloguj(Klient klient, XmlElement op)
		{
			zalogowany = NadawcaKlienta(klient, Soap.Parametr(op, "senderId")) == null ? null : klient;
			return Logiczna(zalogowany != null);
		}

		private Klient Sesja()
		{
			if (zalogowany == null)
				throw new InvalidOperationException("Not logged in");
			return zalogowany;
		}

		/// <summary>
		/// A new sender name waits for authorisation under the next free sender id.
		/// </summary>
		private int UstawNazwe(Klient klient, string nazwa)
		{
			if (string.IsNullOrWhiteSpace(nazwa))
				throw new InvalidOperationException("Empty sender name");
			Nadawca nowy = new Nadawca { Klient = klient.Numer, Id = nadawcy.Max(n => n.Id) + 1, Nazwa = nazwa, Autoryzowany = false };
			nadawcy.Add(nowy);
			klient.ZmianaNazwy = DateTime.Now;
			return nowy.Id;
		}

		/// <summary>
		/// An order of packets is recorded as given, its total unchecked; its number is its place in the list.
		/// </summary>
		private int Zamow(Klient klient, int ilosc, decimal suma, string email)
		{
			zamowienia.Add(klient.Numer + "\t" + ilosc + "\t" + suma.ToString(CultureInfo.InvariantCulture) + "\t" + email);
			return zamowienia.Count;
		}

		/// <summary>
		/// Takes the messages while the customer's limit lasts, when customer, PIN and sender check out
		/// and both customer and sender are authorised; otherwise none, with a limit of 0.
		/// </summary>
		private List<Wiadomosc> Wyslij(XmlElement op, out int limit)
		{
			List<Wiadomosc> przyjete = new List<Wiadomosc>();
			limit = 0;
			Klient klient = klienci.FirstOrDefault(k => k.Numer == Soap.Parametr(op, "customerNumber") && k.Pin == Soap.Parametr(op, "pin"));
			Nadawca nadawca = NadawcaKlienta(klient, Soap.Parametr(op, "senderId"));
			if (nadawca == null || !nadawca.Autoryzowany || !klient.Autoryzowany)
				return przyjete;
			XmlElement wiadomosci = op.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "messages");
			foreach (XmlElement m in wiadomosci?.ChildNodes.OfType<XmlElement>() ?? Enumerable.Empty<XmlElement>())
			{
				if (klient.Limit == 0)
					break;
				klient.Limit--;
				Wiadomosc w = new Wiadomosc { Klient = klient.Numer, LocalId = int.Parse(Soap.Parametr(m, "LocalId")), Telefon = Soap.Parametr(m, "Phone"), Tekst = Soap.Parametr(m, "Text") };
				wyslane.Add(w);
				przyjete.Add(w);
			}
			limit = klient.Limit;
			return przyjete;
		}

		/// <summary>
		/// The customer's messages sent, as a DataTable's XML (schema and diffgram), a row each.
		/// </summary>
		private string Raporty(Klient klient)
		{
			DataTable tabela = new DataTable("Reports");
			tabela.Columns.Add("LocalId", typeof(int));
			tabela.Columns.Add("Phone", typeof(string));
			tabela.Columns.Add("Text", typeof(string));
			foreach (Wiadomosc w in wyslane.Where(w => w.Klient == klient.Numer))
				tabela.Rows.Add(w.LocalId, w.Telefon, w.Tekst);
			tabela.AcceptChanges();
			XmlDocument dokument = new XmlDocument();
			using (XmlWriter writer = dokument.CreateNavigator().AppendChild())
			{
				writer.WriteStartElement("Wynik", Ns);
				((IXmlSerializable)tabela).WriteXml(writer);
				writer.WriteEndElement();
			}
			return dokument.DocumentElement.InnerXml;
		}
	}
}
