// Stand-in for the Dalnerix.EDeclarations library: signing and sending declarations and fetching
// their receipts (UPO).
using System;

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

		public string Sign(string xml, string thumbprint)
		{
			throw new NotSupportedException();
		}

		public EDeclarationStatus SendPkcs7(string signedDocument)
		{
			throw new NotSupportedException();
		}

		public UPOStatus GetUPO(string refId, string file, object options)
		{
			throw new NotSupportedException();
		}
	}
}
