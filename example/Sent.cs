using System;
using System.IO;
using Dalnerix.LORDAVEL.Internet;

namespace Example
{
	public static class Sent
	{
		// sent send IDDOK FILE USER PASSWORD SENT-COUNT RECEIVED-COUNT
		// sent get IDDOK CORRELATION USER PASSWORD CHECKSUM SENT-COUNT RECEIVED-COUNT
		[Command("sent")]
		public static int Run(string[] args)
		{
			SENT sent = new SENT();
			// Both branches assign status and the else returns, so status is always set below.
			byte status;
			// send passes 0 first, then the file text and its name without directory. IDDOK moves
			// to sixth place, after USER and PASSWORD.
			if (args[0] == "send")
				status = sent.Send(0, File.ReadAllText(args[2]), Path.GetFileName(args[2]), args[3], args[4], args[1], int.Parse(args[5]), int.Parse(args[6]));
			else if (args[0] == "get")
				status = sent.GetDocuments(args[2], args[3], args[4], args[1], args[5], int.Parse(args[6]), int.Parse(args[7]));
			else
			{
				Console.Error.WriteLine("usage: sent send IDDOK FILE USER PASSWORD SENT-COUNT RECEIVED-COUNT | sent get IDDOK CORRELATION USER PASSWORD CHECKSUM SENT-COUNT RECEIVED-COUNT");
				return 1;
			}
			// These fields are printed after either call, whichever branch ran.
			Console.WriteLine("status: " + status);
			Console.WriteLine("NumerSent: " + sent.NumerSent);
			Console.WriteLine("KluczW: " + sent.KluczW);
			Console.WriteLine("KluczO: " + sent.KluczO);
			Console.WriteLine("KluczP: " + sent.KluczP);
			Console.WriteLine("DataRejestracji: " + sent.DataRejestracji);
			Console.WriteLine("DataModyfikacji: " + sent.DataModyfikacji);
			Console.WriteLine("Error: " + sent.Error);
			Console.WriteLine("Korelacja: " + sent.Korelacja);
			Console.WriteLine("CheckSum: " + sent.CheckSum);
			Console.WriteLine("IleWyslano: " + sent.IleWyslano);
			Console.WriteLine("IleOdebrano: " + sent.IleOdebrano);
			return 0;
		}
	}
}
