using System;
using System.Reflection;
using Dalnerix.LORDAVEL.Internet.WS.VATStatus;

namespace Example
{
	public static class VatStatus
	{
		/// <summary>
		/// vat CONNECTION-STRING HASP-KEY OPERATOR check NIP | day NIP YEAR MONTH DAY
		/// | account NIP ACCOUNT CLARION-DATE | find-nip NIP CLARION-DATE | find-nips NIPS CLARION-DATE
		/// | find-account ACCOUNT CLARION-DATE | find-accounts ACCOUNTS CLARION-DATE
		/// (NIPS and ACCOUNTS comma-separated). No host callback is registered: the Find calls
		/// return -1 after the lookup.
		/// </summary>
		[Command("vat")]
		public static int Vat(string[] args)
		{
			VatStatusChecker checker = new VatStatusChecker();
			checker.Initialize(args[0], args[1], int.Parse(args[2]));
			object wynik;
			switch (args[3])
			{
				case "check": wynik = checker.CheckStatus(args[4]); break;
				case "day": wynik = checker.CheckStatusNaDzien(args[4], int.Parse(args[5]), int.Parse(args[6]), int.Parse(args[7])); break;
				case "account": wynik = checker.CheckBasedOnNip(args[4], args[5], int.Parse(args[6])); break;
				case "find-nip": wynik = checker.FindOneBasedOnNip(args[4], int.Parse(args[5])); break;
				case "find-nips": wynik = checker.FindManyBasedOnNip(args[4], int.Parse(args[5])); break;
				case "find-account": wynik = checker.FindOneBasedOnBankAccount(args[4], int.Parse(args[5])); break;
				case "find-accounts": wynik = checker.FindManyBasedOnBankAccount(args[4], int.Parse(args[5])); break;
				default:
					Console.Error.WriteLine("vat: unknown call " + args[3]);
					return 1;
			}
			Console.WriteLine("result: " + wynik);
			foreach (PropertyInfo property in typeof(VatStatusChecker).GetProperties())
				Console.WriteLine(property.Name + ": " + property.GetValue(checker));
			return 0;
		}
	}
}
