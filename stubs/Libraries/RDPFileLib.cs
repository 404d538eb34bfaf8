// Stand-in for RDPFileLib, the remote desktop's client library; the client machine is this machine.
using System;

namespace RDPFileLib
{
	public class RDPFile
	{
		public bool FileExist(string fileName)
		{
			throw new NotSupportedException();
		}

		public void SaveFileToRemoteClient(string remoteFile, string localFile)
		{
			throw new NotSupportedException();
		}

		public string SignString(string xml, string thumbprint, out string errorMessage)
		{
			throw new NotSupportedException();
		}

		public void SAFStorage(string server, string exchangePath)
		{
			throw new NotSupportedException();
		}

		public void SAFStorageSetProxyServerSettings(string address, string port)
		{
			throw new NotSupportedException();
		}

		public void SAFStorageSetProxyUser(string user, string password)
		{
			throw new NotSupportedException();
		}

		public string SAFStorageUploadFiles(string[] files, string type, string password, byte[] passwordTable)
		{
			throw new NotSupportedException();
		}
	}
}
