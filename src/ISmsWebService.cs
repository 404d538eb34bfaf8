/*
 * Exposes the SMS service through scalar calls only: lists come as a count or length method paired
 * with a getter taking an int, such as GetSendersLength with GetSender.
 */
namespace Dalnerix.LORDAVEL.Internet
{
	public interface ISmsWebService
	{
		int GetReportsCount();

		string GetReport(int id);

		bool Login(string customerNumber, string pin, int senderId);

		bool LoginHash(string hash, int senderId);

		int GetCustomerInfoLimit();

		string GetCustomerInfoName();

		bool GetCustomerInfoAuth();

		string GetCustomerInfoDate();

		int SetName(string name);

		int AddOrder(int quantity, decimal totalCost, string email);

		decimal GetPacketCost();

		int GetPaymentServiceIdLength();

		string GetPaymentServiceId(int id);

		int GetSendersLength();

		bool GetSenderAuthorized(int id);

		int GetSenderId(int id);

		string GetSender(int id);

		/// <summary>
		/// Besides the bool result, the implementation must assign limit before returning normally,
		/// so callers always read it.
		/// </summary>
		bool AddMessages(string customerNumber, string pin, int senderId, int localId, string phone, string text, out int limit);
	}
}
