// Stand-in for the SAFStorage library: uploading JPK files and checking their status. UploadFiles
// copies the files into the exchange folder under a new reference number; CheckStatus answers the
// receipt of a reference found there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIns;

namespace SAFStorage
{
	public enum SAFDocumentType
	{
		JPK_SchemaVersion,
		JPK_AH
	}

	public class StorageOperationResult
	{
		public bool OperationSucceeded { get; set; }

		public int StatusCode { get; set; }

		public string Message { get; set; }

		public object Data { get; set; }
	}

	public class CheckStatusResult
	{
		public int Code { get; set; }

		public string Description { get; set; }

		public string Upo { get; set; }
	}

	public class SAFStorageService
	{
		private readonly string server;
		private readonly string exchangePath;
		private string proxyAddress;
		private string proxyPort;
		private string proxyUser;
		private string proxyPassword;

		public SAFStorageService(string server, string exchangePath)
		{
			this.server = server;
			this.exchangePath = exchangePath;
		}

		public void SetProxyServerSettings(string address, string port)
		{
			proxyAddress = address;
			proxyPort = port;
		}

		public void SetProxyUser(string user, string password)
		{
			proxyUser = user;
			proxyPassword = password;
		}

		/// <summary>
		/// Copies the files into EXCHANGEPATH/REFERENCENUMBER; when one is missing, nothing is copied.
		/// </summary>
		public StorageOperationResult UploadFiles(IEnumerable<string> files, SAFDocumentType type, string password, byte[] passwordTable)
		{
			string[] list = files.ToArray();
			string missing = list.FirstOrDefault(f => !File.Exists(f));
			if (missing != null)
				return new StorageOperationResult { OperationSucceeded = false, StatusCode = 404, Message = "Nie znaleziono pliku '" + missing + "'" };
			string referenceNumber = Guid.NewGuid().ToString("N");
			string folder = Directory.CreateDirectory(Path.Combine(exchangePath, referenceNumber)).FullName;
			foreach (string file in list)
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
			return new StorageOperationResult
			{
				OperationSucceeded = true,
				StatusCode = 200,
				Message = "Przesłano plików " + type + ": " + list.Length + " na " + server,
				Data = new Dictionary<string, object> { { "referenceNumber", referenceNumber } }
			};
		}

		/// <summary>
		/// A reference found in the exchange folder gives code 200 and a receipt filled from its first
		/// file by name and listing all its files; an unknown one gives code 300 and no receipt.
		/// </summary>
		public CheckStatusResult CheckStatus(string refId)
		{
			string folder = Path.Combine(exchangePath, refId);
			if (!Directory.Exists(folder))
				return new CheckStatusResult { Code = 300, Description = Potwierdzenie.BrakDokumentu + " " + refId, Upo = "" };
			string[] files = Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).ToArray();
			return new CheckStatusResult
			{
				Code = 200,
				Description = Potwierdzenie.Gotowe,
				Upo = Potwierdzenie.Zbuduj(refId, server, Directory.GetCreationTime(folder), File.ReadAllBytes(files[0]), files.Select(Path.GetFileName).ToArray())
			};
		}
	}
}
