namespace Dalnerix.LORDAVEL.Internet.Sent
{
	/// <summary>
	/// Internal contract; results of Send and GetDocuments are read back through the getters.
	/// </summary>
	internal interface ISent
	{
		string NumerSent { get; }

		string KluczW { get; }

		string KluczO { get; }

		string KluczP { get; }

		int DataRejestracji { get; }

		int DataModyfikacji { get; }

		string Error { get; }

		string Korelacja { get; }

		string CheckSum { get; }

		int IleWyslano { get; }

		int IleOdebrano { get; }

		/// <summary>
		/// ileWys and ileOdb are the sent and received counts that IleWyslano and IleOdebrano gave
		/// back after the previous call.
		/// </summary>
		byte Send(int komunikat, string xml, string name, string user, string password, string idDok, int ileWys, int ileOdb);

		byte GetDocuments(string korelacja, string user, string password, string idDok, string checkSum, int ileWys, int ileOdb);
	}
}
