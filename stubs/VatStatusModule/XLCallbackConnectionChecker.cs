// Stand-in for the VAT status module's register lookups, which the library calls by reflection:
// whether an account belongs to a taxpayer, and the taxpayers by NIP or by bank account on a day.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnerix.LORDAVEL.Internet.WS.VATStatus
{
	public class Error
	{
		public Error(string errorCode, string errorDescription)
		{
			ErrorCode = errorCode;
			ErrorDescription = errorDescription;
		}

		/// <summary>
		/// Two letters, a dash and a number, e.g. "WL-113".
		/// </summary>
		public string ErrorCode { get; }

		public string ErrorDescription { get; }
	}

	public class Subject
	{
		public string NipKontaBankowego { get; set; }
		public string[] NrRachunkowBankowych { get; set; }
		public bool? PosiadacKontaWirtualne { get; set; }
		public DateTime? DataRejestracjiPodatnikaWynikdCRBP { get; set; }
		public DateTime? DataOdmowyRejestracjiPodatnikaWynikdCRBP { get; set; }
		public DateTime? DataWykresleniaPodatnikaWynikdCRBP { get; set; }
		public DateTime? DataPrzywroceniaPodatnikaWynikdCRBP { get; set; }
		public string StatusVAT { get; set; }
	}

	public class Entry
	{
		public string AccountIdentifier { get; set; }
		public Error EntryError { get; set; }
		public Subject[] Subjects { get; set; }
	}

	public class StaleRequestResult
	{
		public string RequestId { get; } = Guid.NewGuid().ToString("N");
		public Error Error { get; set; }
		/// <summary>
		/// For the account check: the account belongs to the taxpayer.
		/// </summary>
		public bool IsError { get; set; }
		/// <summary>
		/// For one identifier: the Subject for a NIP (null when the register doesn't hold it),
		/// a Subject[] for an account.
		/// </summary>
		public object CheckResult { get; set; }
		public Entry[] CheckResults { get; set; }
	}

	public class XLCallbackConnectionChecker
	{
		/// <summary>
		/// The library passes true; this register has only the one mode.
		/// </summary>
		public XLCallbackConnectionChecker(bool polaczenieXL)
		{
		}

		public StaleRequestResult UpdateAfterStaleRequest(string nip, string bankAccount, DateTime date)
		{
			Error blad = Rejestr.SprawdzNip(nip) ?? (Rejestr.JestRachunkiem(bankAccount) ? null : Rejestr.ZlyIdentyfikator(bankAccount));
			Podatnik podatnik = blad == null ? Rejestr.PoNip(nip) : null;
			return new StaleRequestResult
			{
				Error = blad,
				IsError = podatnik?.StatusNaDzien(date) != null && podatnik.Rachunki.Contains(bankAccount)
			};
		}

		public StaleRequestResult UpdateAfterStaleRequest(string identifier, DateTime date)
		{
			Entry wpis = Wyszukaj(identifier, date);
			return new StaleRequestResult
			{
				Error = wpis.EntryError,
				CheckResult = Rejestr.JestRachunkiem(identifier) ? (object)wpis.Subjects : wpis.Subjects?.FirstOrDefault()
			};
		}

		public StaleRequestResult UpdateAfterStaleRequest(List<string> identifiers, DateTime date)
		{
			return new StaleRequestResult { CheckResults = identifiers.Select(i => Wyszukaj(i, date)).ToArray() };
		}

		/// <summary>
		/// The subjects that the register holds on that day under a NIP or a bank account.
		/// </summary>
		private static Entry Wyszukaj(string identifier, DateTime date)
		{
			Entry wpis = new Entry { AccountIdentifier = identifier };
			Podatnik[] podatnicy;
			if (Rejestr.JestRachunkiem(identifier))
				podatnicy = Rejestr.PoRachunku(identifier);
			else if ((wpis.EntryError = Rejestr.SprawdzNip(identifier)) == null)
				podatnicy = new[] { Rejestr.PoNip(identifier) };
			else
				return wpis;
			wpis.Subjects = podatnicy.Where(p => p?.StatusNaDzien(date) != null).Select(p => new Subject
			{
				NipKontaBankowego = p.Nip,
				NrRachunkowBankowych = p.Rachunki,
				PosiadacKontaWirtualne = p.Wirtualne,
				DataRejestracjiPodatnikaWynikdCRBP = p.Rejestracja,
				DataOdmowyRejestracjiPodatnikaWynikdCRBP = p.Odmowa,
				DataWykresleniaPodatnikaWynikdCRBP = p.Wykreslenie,
				DataPrzywroceniaPodatnikaWynikdCRBP = p.Przywrocenie,
				StatusVAT = p.StatusNaDzien(date)
			}).ToArray();
			return wpis;
		}
	}
}
