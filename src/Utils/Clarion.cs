using System;

namespace Dalnerix.LORDAVEL.Internet.Utils
{
	/// <summary>
	/// Daty w formacie Clarion: liczba dni od 1800-12-28.
	/// </summary>
	public static class Clarion
	{
		private static readonly DateTime PoczatekClarion = new DateTime(1800, 12, 28);

		public static int DateTimeNaDataClarion(DateTime data)
		{
			return (int)(data.Date - PoczatekClarion).TotalDays;
		}

		public static DateTime DataClarionNaDateTime(int dataClarion)
		{
			return PoczatekClarion.AddDays(dataClarion);
		}
	}
}
