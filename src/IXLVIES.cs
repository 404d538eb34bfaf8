/*
 * Properties have no setters, so only the implementing class fills them; both checks return a byte
 * status.
 */
namespace Dalnerix.LORDAVEL.Internet
{
	public interface IXLVIES
	{
		string CntName { get; }

		string CntAdress { get; }

		string CntPostalCode { get; }

		string CntCity { get; }

		/// <summary>
		/// RequestDate is an int, not a DateTime.
		/// </summary>
		int RequestDate { get; }

		byte VatNumberState { get; }

		string RequestIdentifier { get; }

		string ErrorMessage { get; }

		byte CheckVatNumber(string countryCode, string vatNumber);

		byte CheckVatApproxNumber(string countryCode, string vatNumber, string requesterCountryCode, string requesterVatNumber);
	}
}
