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
		/// Date parameters are integers, like DataRejestracji and DataModyfikacji.
		/// </summary>
		byte Send(int Ident, string KierunekW, string KierunekP, string KierunekO, string KluczP, string KluczO, int DataM, int DataR);

		byte GetDocuments(string KluczW, string KluczP, string KluczO, string Podpis, string Drukarka, int DataM, int DataR);
	}
}
