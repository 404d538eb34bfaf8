// Stand-in for the SAFStorage library: uploading JPK files and checking their status.
using System;
using System.Collections.Generic;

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
		public SAFStorageService(string server, string exchangePath)
		{
		}

		public void SetProxyServerSettings(string address, string port)
		{
			throw new NotSupportedException();
		}

		public void SetProxyUser(string user, string password)
		{
			throw new NotSupportedException();
		}

		public StorageOperationResult UploadFiles(IEnumerable<string> files, SAFDocumentType type, string password, byte[] passwordTable)
		{
			throw new NotSupportedException();
		}

		public CheckStatusResult CheckStatus(string refId)
		{
			throw new NotSupportedException();
		}
	}
}
