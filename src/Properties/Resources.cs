namespace Dalnerix.LORDAVEL.Internet.Properties
{
	/// <summary>
	/// Stałe aktualizatora kursów walut.
	/// </summary>
	internal class Resources
	{
		/// <summary>
		/// Kod tabeli kursów średnich.
		/// </summary>
		internal static string ADKodTabeliKursowSrednich => "A";

		/// <summary>
		/// Kod tabeli kursów kupna i sprzedaży.
		/// </summary>
		internal static string ADKodTabeliKupnaSprzedazy => "C";

		internal static string ADOpisZrodlaKursu => " (NBP)";

		/// <summary>
		/// Zapytanie o symbol waluty bazowej.
		/// </summary>
		internal static string ADZapytanieWalutaBazowa => "SELECT symbol FROM dbo.BASE_CURRENCY";

		/// <summary>
		/// Apostrof otwierający symbol waluty w wyrażeniu XPath.
		/// </summary>
		internal static string ADKodWalutySymbolSzukaj => "'";
	}
}
