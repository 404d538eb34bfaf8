// Stand-in for the VAT status module's status check, which the library calls by reflection:
// the taxpayer's VAT status today or on a given day, from the module's own register.
using System;

namespace Dalnerix.LORDAVEL.Internet.WS.VATStatus
{
	public class VatStatusChecker
	{
		public string NIP { get; private set; }

		public string RequestDate { get; private set; }

		/// <summary>
		/// 1 TAK, 2 ZW, 0 NIE or not in the register, 9 an invalid NIP.
		/// </summary>
		public byte Status { get; private set; }

		public string StatusDescription { get; private set; }

		/// <summary>
		/// 0 the register holds the taxpayer on that day, 1 it doesn't, 2 the NIP is invalid.
		/// </summary>
		public byte KodWeryfikacjiVAT { get; private set; }

		public byte CheckStatus(string nip)
		{
			return CheckStatus(nip, DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
		}

		/// <summary>
		/// Returns Status.
		/// </summary>
		public byte CheckStatus(string nip, int year, int month, int day)
		{
			NIP = nip;
			RequestDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			Error blad = Rejestr.SprawdzNip(nip);
			Podatnik podatnik = blad == null ? Rejestr.PoNip(nip) : null;
			string status = podatnik?.StatusNaDzien(new DateTime(year, month, day));
			if (blad != null)
			{
				Status = 9;
				KodWeryfikacjiVAT = 2;
				StatusDescription = blad.ErrorCode + " " + blad.ErrorDescription;
			}
			else if (status == null)
			{
				Status = 0;
				KodWeryfikacjiVAT = 1;
				StatusDescription = "Podmiot nie figuruje w rejestrze VAT.";
			}
			else
			{
				Status = (byte)(status == "TAK" ? 1 : status == "ZW" ? 2 : 0);
				KodWeryfikacjiVAT = 0;
				StatusDescription = podatnik.Nazwa + ": " + (Status == 1 ? "czynny podatnik VAT" : Status == 2 ? "podatnik VAT zwolniony"
					: podatnik.Rejestracja == null ? "odmowa rejestracji" : "wykreślony z rejestru VAT") + ".";
			}
			return Status;
		}
	}
}
