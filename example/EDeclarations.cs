using System;
using System.IO;
using Dalnerix.LORDAVEL.Internet;

namespace Example
{
	public static class EDeclarations
	{
		[Command("validate")]
		public static int Validate(string[] args)
		{
			Console.WriteLine(new eDeklaracje().XMLValidate(args[0]));
			return 0;
		}

		[Command("certs")]
		public static int Certificates(string[] args)
		{
			Console.WriteLine(new eDeklaracje().ShowCertificates());
			return 0;
		}

		[Command("cert")]
		public static int Certificate(string[] args)
		{
			Console.WriteLine(new eDeklaracje().GetCert(args[0]));
			return 0;
		}

		[Command("send")]
		public static int Send(string[] args)
		{
			Console.WriteLine(new eDeklaracje().SendToWebService(File.ReadAllText(args[0]), args[1]));
			return 0;
		}

		[Command("upo")]
		public static int Receipt(string[] args)
		{
			Console.WriteLine(new eDeklaracje().PobierzUPO(args[0], args[1]));
			return 0;
		}

		[Command("upload")]
		public static int Upload(string[] args)
		{
			string message;
			Console.WriteLine(new eDeklaracje().UploadFiles(bool.Parse(args[0]), args[1], args[2], bool.Parse(args[3]), out message));
			Console.WriteLine("message: " + message);
			return 0;
		}

		[Command("status")]
		public static int Status(string[] args)
		{
			Console.WriteLine(new eDeklaracje().CheckStatus(bool.Parse(args[0]), args[1], args[2]));
			return 0;
		}
	}
}
