namespace Dalnerix.LORDAVEL.Internet
{
	/// <summary>
	/// Contract for importing the bank list, implemented by ImportBankowKir.
	/// </summary>
	public interface IImportBankowKir
	{
		string NrKlucza { get; set; }

		string TempPath { get; }

		/// <summary>
		/// Returns true on success; NrKlucza is set before calling.
		/// </summary>
		bool ImportujBanki();
	}
}
