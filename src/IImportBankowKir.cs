namespace Dalnerix.LORDAVEL.Internet
{
	/// <summary>
	/// Contract for importing the bank list; the class implementing it is not shown here, so only
	/// the shape is fixed.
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
