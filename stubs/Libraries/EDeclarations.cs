// Stand-in for the Dalnerix.EDeclarations library: signing and sending declarations and fetching
// their receipts (UPO). Sign makes a PKCS#7 (SignedCms) signature with a CurrentUser certificate;
// SendPkcs7 checks it and keeps the signed document in a folder on this machine, from which GetUPO
// answers the receipt.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using StandIns;

namespace Dalnerix.EDeclarations
{
	public class EDeclarationStatus
	{
		public bool OperationSuccessful { get; set; }

		public string Exception { get; set; }

		public string RefNum { get; set; }

		public int Code { get; set; }

		public string Description { get; set; }
	}

	public class UPOStatus
	{
		public int Code { get; set; }

		public string Description { get; set; }

		public string Upo { get; set; }
	}

	public class EDeclaration
	{
		public string ProxyServerAdress { get; set; }

		public string ProxyServerPort { get; set; }

		public string ProxyServerUserName { get; set; }

		public string ProxyServerPassword { get; set; }

		public bool UseProxyServer { get; set; }

		public bool UseProxyServeAuthorization { get; set; }

		public bool UseLogFile { get; set; }

		/// <summary>
		/// The folder of the documents received, one file REFNUM.p7 each (the signed document in base64).
		/// </summary>
		private static string Folder => Path.Combine(Path.GetTempPath(), "EDeclarations");

		public string Sign(string xml, string thumbprint)
		{
			X509Certificate2 certificate = Certificate(c => string.Equals(c.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase));
			if (certificate == null)
				throw new CryptographicException("Brak certyfikatu z kluczem prywatnym o odcisku " + thumbprint + " w magazynie CurrentUser.");
			return Sign(xml, certificate);
		}

		/// <summary>
		/// The first certificate with a private key in the CurrentUser store that fits, or null.
		/// </summary>
		internal static X509Certificate2 Certificate(Func<X509Certificate2, bool> fits)
		{
			X509Store store = new X509Store(StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadOnly);
			try
			{
				return store.Certificates.Cast<X509Certificate2>().FirstOrDefault(c => c.HasPrivateKey && fits(c));
			}
			finally
			{
				store.Close();
			}
		}

		/// <summary>
		/// The UTF-8 text signed as PKCS#7 SignedData holding the content, in base64.
		/// </summary>
		internal static string Sign(string xml, X509Certificate2 certificate)
		{
			SignedCms cms = new SignedCms(new ContentInfo(Encoding.UTF8.GetBytes(xml)), false);
			cms.ComputeSignature(new CmsSigner(certificate));
			return Convert.ToBase64String(cms.Encode());
		}

		private static byte[] Content(string signedDocument)
		{
			SignedCms cms = new SignedCms();
			cms.Decode(Convert.FromBase64String(signedDocument));
			cms.CheckSignature(true);
			return cms.ContentInfo.Content;
		}

		public EDeclarationStatus SendPkcs7(string signedDocument)
		{
			EDeclarationStatus status = new EDeclarationStatus();
			try
			{
				byte[] content = Content(signedDocument);
				using (MemoryStream stream = new MemoryStream(content))
					new XmlDocument().Load(stream);
				status.RefNum = Potwierdzenie.NumerReferencyjny(content);
				Directory.CreateDirectory(Folder);
				File.WriteAllText(Path.Combine(Folder, status.RefNum + ".p7"), signedDocument);
				status.OperationSuccessful = true;
				status.Code = 100;
				status.Description = Potwierdzenie.Przyjety;
			}
			catch (Exception e)
			{
				status.OperationSuccessful = false;
				status.Exception = e.Message;
			}
			return status;
		}

		/// <summary>
		/// The receipt of a kept document, also written to file; an unknown refId has none.
		/// </summary>
		public UPOStatus GetUPO(string refId, string file, object options)
		{
			string kept = Path.Combine(Folder, refId + ".p7");
			if (!File.Exists(kept))
				return new UPOStatus { Code = 300, Description = Potwierdzenie.BrakDokumentu + " " + refId };
			string upo = Potwierdzenie.Zbuduj(refId, Folder, File.GetLastWriteTime(kept), Content(File.ReadAllText(kept)));
			if (!string.IsNullOrEmpty(file))
				File.WriteAllText(file, upo);
			return new UPOStatus { Code = 200, Description = Potwierdzenie.Gotowe, Upo = upo };
		}
	}
}
