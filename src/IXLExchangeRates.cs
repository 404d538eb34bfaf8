/*
 * Declares three settable settings, a read-only LogInfo and two byte-returning rate operations.
 */
namespace Dalnerix.LORDAVEL.Internet
{
	public interface IXLExchangeRates
	{
		string ConnectionString { get; set; }

		string WebServiceURL { get; set; }

		ushort CourseNumber { get; set; }

		string LogInfo { get; }

		byte ExchangeRates();

		byte ExchangeRatesByDay(int exchangeRateType, string exchangeRateDay);
	}
}
