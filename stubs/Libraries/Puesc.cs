// Stand-in for the Puesc library (the customs platform's client): PuescWS and PuescSystemType.
using System;
using System.Collections.Generic;

namespace Puesc
{
	public enum PuescSystemType
	{
		PUR
	}

	public class PuescWS
	{
		public PuescWS(PuescSystemType systemType)
		{
		}

		public string PuescUrl { get; set; }

		public void Login(string user, string password)
		{
			throw new NotSupportedException();
		}

		public string SendDocument(byte[] document, string name, ref string number)
		{
			throw new NotSupportedException();
		}

		public List<string> GetDocuments(string number, string correlation, string idDok)
		{
			throw new NotSupportedException();
		}
	}
}
