using System;
using System.Globalization;
using Dalnerix.LORDAVEL.Internet;

namespace Example
{
	public static class Sms
	{
		private const string Uzycie = "usage: sms login CUSTOMER PIN SENDER | loginhash HASH SENDER | info CUSTOMER PIN SENDER"
			+ " | setname CUSTOMER PIN SENDER NAME | order CUSTOMER PIN SENDER QUANTITY TOTAL EMAIL | packetcost | paymentids"
			+ " | senders CUSTOMER PIN SENDER | reports CUSTOMER PIN SENDER | send CUSTOMER PIN SENDER LOCALID PHONE TEXT [LOCALID PHONE TEXT]...";

		/// <summary>
		/// One member of ISmsWebService a subcommand; where the member needs a session, it logs in
		/// first with CUSTOMER PIN SENDER and stops when the login is refused.
		/// </summary>
		[Command("sms")]
		public static int Run(string[] args)
		{
			SmsWebService sms = new SmsWebService();
			// args[0] is read only when present, so a bare "sms" prints usage instead of throwing.
			string polecenie = args.Length > 0 ? args[0] : "";
			switch (polecenie)
			{
				// login, loginhash, packetcost and paymentids return from here and never reach the
				// shared login below.
				case "login":
					Console.WriteLine("Login: " + sms.Login(args[1], args[2], int.Parse(args[3])));
					return 0;
				case "loginhash":
					Console.WriteLine("LoginHash: " + sms.LoginHash(args[1], int.Parse(args[2])));
					return 0;
				case "packetcost":
					Console.WriteLine("GetPacketCost: " + sms.GetPacketCost().ToString(CultureInfo.InvariantCulture));
					return 0;
				case "paymentids":
					// Indexes run from 0 to ile - 1. A count of zero or less prints no ids.
					int ile = sms.GetPaymentServiceIdLength();
					Console.WriteLine("GetPaymentServiceIdLength: " + ile);
					for (int i = 0; i < ile; i++)
						Console.WriteLine("GetPaymentServiceId(" + i + "): " + sms.GetPaymentServiceId(i));
					return 0;
				// send calls AddMessages with its own credentials before the shared login. It then
				// logs in and lists reports in the second switch.
				case "send":
					// Messages are read in triples from args[4], and an incomplete trailing triple
					// is skipped. With 9 arguments only i = 4 runs, since 7 + 2 is not below 9.
					for (int i = 4; i + 2 < args.Length; i += 3)
					{
						bool przyjeta = sms.AddMessages(args[1], args[2], int.Parse(args[3]), int.Parse(args[i]), args[i + 1], args[i + 2], out int limit);
						Console.WriteLine("AddMessages(" + args[i] + "): " + przyjeta + ", limit " + limit);
					}
					break;
				case "info":
				case "setname":
				case "order":
				case "senders":
				case "reports":
					break;
				default:
					Console.Error.WriteLine(Uzycie);
					return 1;
			}
			// Shared login for every case that broke out of the first switch, using CUSTOMER PIN
			// SENDER from args[1] to args[3]. SENDER must parse as int.
			bool zalogowany = sms.Login(args[1], args[2], int.Parse(args[3]));
			Console.WriteLine("Login: " + zalogowany);
			if (!zalogowany)
				return 1;
			switch (polecenie)
			{
				case "info":
					Info(sms);
					break;
				case "setname":
					// After renaming, info and senders are printed so the new name can be checked.
					Console.WriteLine("SetName: " + sms.SetName(args[4]));
					Info(sms);
					Nadawcy(sms);
					break;
				case "order":
					// TOTAL uses the invariant culture, so '.' is the decimal point.
					Console.WriteLine("AddOrder: " + sms.AddOrder(int.Parse(args[4]), decimal.Parse(args[5], CultureInfo.InvariantCulture), args[6]));
					break;
				case "senders":
					Nadawcy(sms);
					break;
				// Reached by reports and also by send.
				default:
					int ile = sms.GetReportsCount();
					Console.WriteLine("GetReportsCount: " + ile);
					for (int i = 0; i < ile; i++)
						Console.WriteLine("GetReport(" + i + "): " + sms.GetReport(i));
					break;
			}
			return 0;
		}

		/// <summary>
		/// Called only after a successful Login in Run.
		/// </summary>
		private static void Info(SmsWebService sms)
		{
			Console.WriteLine("GetCustomerInfoLimit: " + sms.GetCustomerInfoLimit());
			Console.WriteLine("GetCustomerInfoName: " + sms.GetCustomerInfoName());
			Console.WriteLine("GetCustomerInfoAuth: " + sms.GetCustomerInfoAuth());
			Console.WriteLine("GetCustomerInfoDate: " + sms.GetCustomerInfoDate());
		}

		/// <summary>
		/// Called only after a successful Login. Each sender's id, name and authorization come from
		/// the same index.
		/// </summary>
		private static void Nadawcy(SmsWebService sms)
		{
			int ile = sms.GetSendersLength();
			Console.WriteLine("GetSendersLength: " + ile);
			for (int i = 0; i < ile; i++)
				Console.WriteLine("GetSenderId(" + i + "): " + sms.GetSenderId(i) + ", GetSender: " + sms.GetSender(i) + ", GetSenderAuthorized: " + sms.GetSenderAuthorized(i));
		}
	}
}
