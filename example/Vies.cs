using System;
using Dalnerix.LORDAVEL.Internet;

namespace Example
{
	public static class Vies
	{
		[Command("vies")]
		public static int Check(string[] args)
		{
			VIES vies = new VIES();
			// Four or more arguments select the approximate check, and arguments past the fourth
			// are ignored.
			byte status = args.Length >= 4
				? vies.CheckVatApproxNumber(args[0], args[1], args[2], args[3])
				: vies.CheckVatNumber(args[0], args[1]);
			// The fields are printed whatever the status.
			Console.WriteLine("Status: " + status);
			Console.WriteLine("VatNumberState: " + vies.VatNumberState);
			Console.WriteLine("CntName: " + vies.CntName);
			Console.WriteLine("CntAdress: " + vies.CntAdress);
			Console.WriteLine("CntPostalCode: " + vies.CntPostalCode);
			Console.WriteLine("CntCity: " + vies.CntCity);
			Console.WriteLine("RequestDate: " + vies.RequestDate);
			Console.WriteLine("RequestIdentifier: " + vies.RequestIdentifier);
			Console.WriteLine("ErrorMessage: " + vies.ErrorMessage);
			return 0;
		}
	}
}
