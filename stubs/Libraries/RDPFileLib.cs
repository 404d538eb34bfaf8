// Stand-in for RDPFileLib, the remote desktop's client library; the client machine is this machine:
// its files are this machine's, it signs as the Dalnerix.EDeclarations stand-in does, and it hands
// uploads on to the SAFStorage stand-in.
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using Dalnerix.EDeclarations;
using SAFStorage;

namespace RDPFileLib
{
	public class RDPFile
	{
		private SAFStorageService safStorage;

		public bool FileExist(string fileName)
		{
			return File.Exists(fileName);
		}

		public void SaveFileToRemoteClient(string remoteFile, string localFile)
		{
			File.Copy(localFile, remoteFile, true);
		}

		/// <summary>
		/// Signs with the first CurrentUser certificate that has a private key; with none, the answer
		/// is null and errorMessage says so.
		/// </summary>
		public string SignString(string xml, string thumbprint, out string errorMessage)
		{
			errorMessage = string.Empty;
			X509Certificate2 certificate = EDeclaration.Certificate(c => true);
			if (certificate == null)
			{
				errorMessage = "Brak certyfikatu z kluczem prywatnym w magazynie CurrentUser.";
				return null;
			}
			return EDeclaration.Sign(xml, certificate);
		}

		public void SAFStorage(string server, string exchangePath)
		{
			safStorage = new SAFStorageService(server, exchangePath);
		}

		public void SAFStorageSetProxyServerSettings(string address, string port)
		{
			safStorage.SetProxyServerSettings(address, port);
		}

		public void SAFStorageSetProxyUser(string user, string password)
		{
			safStorage.SetProxyUser(user, password);
		}

		/// <summary>
		/// The upload's result as XML: success, message, responseStatusCode, referenceNumber.
		/// </summary>
		public string SAFStorageUploadFiles(string[] files, string type, string password, byte[] passwordTable)
		{
			StorageOperationResult result = safStorage.UploadFiles(files, (SAFDocumentType)System.Enum.Parse(typeof(SAFDocumentType), type), password, passwordTable);
			object referenceNumber = null;
			if (result.Data is System.Collections.Generic.Dictionary<string, object> data)
				data.TryGetValue("referenceNumber", out referenceNumber);
			return new XElement("SAFStorageUploadFilesResponse",
				new XElement("success", result.OperationSucceeded),
				new XElement("message", result.Message),
				new XElement("responseStatusCode", result.StatusCode),
				new XElement("referenceNumber", referenceNumber ?? "")).ToString();
		}
	}
}
