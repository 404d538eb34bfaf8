using System;
using System.IO;
using Dalnerix.LORDAVEL.Internet;

namespace Example
{
	/// <summary>
	/// Every command creates its own eDeklaracje, so no state or setting carries from one command
	/// to the next.
	/// </summary>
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
			// send FILE X: the file's text is passed, not its path.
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
			// Filled by the out parameter and printed only after the result line.
			string message;
			// bool.Parse accepts only "true" or "false" in any case. A value such as "1" throws
			// FormatException, and Main exits with 2.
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

		[Command("cloud-send")]
		public static int CloudSend(string[] args)
		{
			eDeklaracje e = new eDeklaracje();
			// The cloud setting lives on this instance, so it must be set here, before the call
			// and on the same object.
			e.SetXlCloud(true);
			Console.WriteLine(e.SendToWebService(File.ReadAllText(args[0]), ""));
			return 0;
		}

		[Command("cloud-upo")]
		public static int CloudReceipt(string[] args)
		{
			eDeklaracje e = new eDeklaracje();
			e.SetXlCloud(true);
			Console.WriteLine(e.PobierzUPO(args[0], args[1]));
			return 0;
		}

		[Command("cloud-upload")]
		public static int CloudUpload(string[] args)
		{
			eDeklaracje e = new eDeklaracje();
			e.SetXlCloud(true);
			string message;
			Console.WriteLine(e.UploadFiles(bool.Parse(args[0]), args[1], args[2], bool.Parse(args[3]), out message));
			Console.WriteLine("message: " + message);
			return 0;
		}

		[Command("sign")]
		public static int Sign(string[] args)
		{
			Console.WriteLine(new eDeklaracje().SignXml(File.ReadAllText(args[0]), args[1], args[2]));
			return 0;
		}

		[Command("gate-send")]
		public static int GateSend(string[] args)
		{
			// gate-send reads FILE's text and passes two further arguments.
			Console.WriteLine(new eDeklaracje().SendToWebService(File.ReadAllText(args[0]), args[1], args[2]));
			return 0;
		}

		[Command("gate-send3")]
		public static int GateSend3(string[] args)
		{
			// Same as gate-send, with a third argument after the file text.
			Console.WriteLine(new eDeklaracje().SendToWebService3(File.ReadAllText(args[0]), args[1], args[2], args[3]));
			return 0;
		}

		[Command("gate-send2")]
		public static int GateSend2(string[] args)
		{
			// Unlike gate-send, args[0] is passed as given and no file is read.
			Console.WriteLine(new eDeklaracje().SendToWebService2(args[0], args[1]));
			return 0;
		}

		[Command("gate-upo2")]
		public static int GateReceipt2(string[] args)
		{
			Console.WriteLine(new eDeklaracje().PobierzUPO2(args[0], args[1], args[2]));
			return 0;
		}

		[Command("gate-upo3")]
		public static int GateReceipt3(string[] args)
		{
			Console.WriteLine(new eDeklaracje().PobierzUPO3(args[0], args[1]));
			return 0;
		}
	}
}
