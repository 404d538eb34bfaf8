// Stand-in for the Puesc library (the customs platform's client): PuescWS and PuescSystemType.
// The mailbox is a folder on this machine (MailboxFolder): sent documents are kept in its "sent"
// subfolder as "<correlation id>_<name>"; the notes waiting for a document id are the files in
// its subfolder named by that id, oldest first, put there by a user or a test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Puesc
{
	public enum PuescSystemType
	{
		PUR
	}

	public class PuescWS
	{
		private bool zalogowany;

		public PuescWS(PuescSystemType systemType)
		{
		}

		/// <summary>
		/// The environment variable PUESC_MAILBOX, or the folder "puesc" under the temp folder.
		/// </summary>
		public static string MailboxFolder => Environment.GetEnvironmentVariable("PUESC_MAILBOX") ?? Path.Combine(Path.GetTempPath(), "puesc");

		public string PuescUrl { get; set; }

		public void Login(string user, string password)
		{
			if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
				throw new UnauthorizedAccessException("Login refused: empty user or password");
			zalogowany = true;
		}

		public string SendDocument(byte[] document, string name, ref string number)
		{
			Zalogowany();
			string correlation = Guid.NewGuid().ToString();
			string folder = Directory.CreateDirectory(Path.Combine(MailboxFolder, "sent")).FullName;
			File.WriteAllBytes(Path.Combine(folder, correlation + "_" + Path.GetFileName(name)), document);
			using (SHA1 sha1 = SHA1.Create())
				number = BitConverter.ToString(sha1.ComputeHash(document)).Replace("-", "");
			return correlation;
		}

		public List<string> GetDocuments(string number, string correlation, string idDok)
		{
			Zalogowany();
			DirectoryInfo folder = new DirectoryInfo(Path.Combine(MailboxFolder, idDok));
			if (!folder.Exists)
				return new List<string>();
			return folder.GetFiles().OrderBy(f => f.LastWriteTimeUtc).ThenBy(f => f.Name, StringComparer.Ordinal)
				.Select(f => File.ReadAllText(f.FullName)).ToList();
		}

		private void Zalogowany()
		{
			if (!zalogowany)
				throw new InvalidOperationException("Not logged in");
		}
	}
}
