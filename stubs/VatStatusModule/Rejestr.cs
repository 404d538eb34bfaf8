// Stand-in for the register of VAT taxpayers that the VAT status module queries: a small register
// of its own (rejestr.txt, embedded), identifier checks and each taxpayer's status on a given day.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Dalnerix.LORDAVEL.Internet.WS.VATStatus
{
	internal class Podatnik
	{
		public string Nip;
		public string Nazwa;
		public string Status;
		public string[] Rachunki;
		public bool Wirtualne;
		public DateTime? Rejestracja;
		public DateTime? Odmowa;
		public DateTime? Wykreslenie;
		public DateTime? Przywrocenie;

		/// <summary>
		/// The status on that day, or null when the taxpayer was not yet in the register.
		/// </summary>
		public string StatusNaDzien(DateTime dzien)
		{
			DateTime? od = Rejestracja ?? Odmowa;
			if (od == null || dzien.Date < od)
				return null;
			if (Wykreslenie <= dzien && !(Przywrocenie <= dzien))
				return "NIE";
			if (Rejestracja == null)
				return "NIE";
			return Status == "NIE" ? "TAK" : Status;
		}
	}

	internal static class Rejestr
	{
		private static readonly int[] WagiNip = { 6, 5, 7, 2, 3, 4, 5, 6, 7 };

		private static readonly Lazy<List<Podatnik>> podatnicy = new Lazy<List<Podatnik>>(Wczytaj);

		private static List<Podatnik> Wczytaj()
		{
			List<Podatnik> lista = new List<Podatnik>();
			using (StreamReader reader = new StreamReader(typeof(Rejestr).Assembly.GetManifestResourceStream("rejestr.txt"), Encoding.UTF8))
			{
				string linia;
				while ((linia = reader.ReadLine()) != null)
				{
					if (linia.Length == 0 || linia.StartsWith("#"))
						continue;
					string[] p = linia.Split(';');
					lista.Add(new Podatnik
					{
						Nip = p[0],
						Nazwa = p[1],
						Status = p[2],
						Rachunki = p[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries),
						Wirtualne = p[4] == "T",
						Rejestracja = Data(p[5]),
						Odmowa = Data(p[6]),
						Wykreslenie = Data(p[7]),
						Przywrocenie = Data(p[8])
					});
				}
			}
			return lista;
		}

		private static DateTime? Data(string tekst)
		{
			return tekst.Length == 0 ? (DateTime?)null : DateTime.ParseExact(tekst, "yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		public static Podatnik PoNip(string nip)
		{
			return podatnicy.Value.FirstOrDefault(p => p.Nip == nip);
		}

		public static Podatnik[] PoRachunku(string rachunek)
		{
			return podatnicy.Value.Where(p => p.Rachunki.Contains(rachunek)).ToArray();
		}

		public static bool JestRachunkiem(string identyfikator)
		{
			return Cyfry(identyfikator, 26);
		}

		/// <summary>
		/// The error for a NIP of the wrong form or checksum, or null for a valid one.
		/// </summary>
		public static Error SprawdzNip(string nip)
		{
			if (!Cyfry(nip, 10))
				return ZlyIdentyfikator(nip);
			int suma = 0;
			for (int i = 0; i < 9; i++)
				suma += (nip[i] - '0') * WagiNip[i];
			if (suma % 11 != nip[9] - '0')
				return new Error("WL-113", "NIP " + nip + " ma nieprawidłową sumę kontrolną.");
			return null;
		}

		public static Error ZlyIdentyfikator(string identyfikator)
		{
			return new Error("WL-112", "Identyfikator " + identyfikator + " nie jest NIP-em (10 cyfr) ani numerem rachunku (26 cyfr).");
		}

		private static bool Cyfry(string tekst, int dlugosc)
		{
			return tekst != null && tekst.Length == dlugosc && tekst.All(c => c >= '0' && c <= '9');
		}
	}
}
