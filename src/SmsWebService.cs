/*
 * Exposes a web-service proxy to COM clients as a flat set of members that take and return simple
 * values such as ints, strings, bools and decimals. Each collection the service returns is split
 * into a length or count member and a member that takes a zero-based index. Each of those members
 * calls the service again. A caller therefore loops from 0 to count minus 1, and every item read
 * costs another round trip.
 */
using System.Runtime.InteropServices;
namespace Dalnerix.LORDAVEL.Internet
{
    /// <summary>
    /// With ClassInterfaceType.None, no class interface is generated, so COM clients reach the
    /// object only through the ISmsWebService interface.
    /// </summary>
    [ProgId("CALREBEX.SmsWebService.2022.0"),
    Guid("8550FE11-8E51-42F2-ABCF-404995460C13"),
    ClassInterface(ClassInterfaceType.None)]
    public class SmsWebService : ISmsWebService
    {
        /// <summary>
        /// The service's proxy, made with the object, so every member below calls the same service.
        /// </summary>
        private pl.isklep24.ssl.Svc svc = new pl.isklep24.ssl.Svc();

        public int GetReportsCount()
        {
            // The reports are fetched again on every call and nothing is cached, so the count and
            // a later GetReport read can come from two different responses.
            return svc.GetReports().Rows.Count;
        }

        public string GetReport(int id)
        {
            // Each cell of the row is converted to text and joined with tabs. For example, a row
            // holding 5 and "sent" gives "5\tsent". An id outside 0 to count minus 1 throws.
            return string.Join("\t", svc.GetReports().Rows[id].ItemArray);
        }

        public bool Login(string customerNumber, string pin, int senderId)
        {
            return svc.Login(customerNumber, pin, senderId);
        }

        public bool LoginHash(string hash, int senderId)
        {
            return svc.LoginHash(hash, senderId);
        }

        public int GetCustomerInfoLimit()
        {
            return svc.GetInfo().Limit;
        }

        public string GetCustomerInfoName()
        {
            return svc.GetInfo().Name;
        }

        public bool GetCustomerInfoAuth()
        {
            return svc.GetInfo().Auth;
        }

        public string GetCustomerInfoDate()
        {
            return svc.GetInfo().SenderNameChangeDate.ToString();
        }

        public int SetName(string name)
        {
            return svc.SetName(name);
        }

        public int AddOrder(int quantity, decimal totalCost, string email)
        {
            return svc.AddOrder(quantity, totalCost, email);
        }

        public decimal GetPacketCost()
        {
            return svc.GetPacketCost();
        }

        public int GetPaymentServiceIdLength()
        {
            return svc.GetPaymentServiceId().Length;
        }

        public string GetPaymentServiceId(int id)
        {
            // The same id range rule as for reports applies: valid ids run from 0 to
            // GetPaymentServiceIdLength() minus 1.
            return svc.GetPaymentServiceId()[id];
        }

        public int GetSendersLength()
        {
            return svc.GetSenders().Length;
        }

        public bool GetSenderAuthorized(int id)
        {
            // GetSenderAuthorized, GetSenderId and GetSender each fetch the senders again and read
            // one field of the same index.
            return svc.GetSenders()[id].Authorized;
        }

        public int GetSenderId(int id)
        {
            return svc.GetSenders()[id].Id;
        }

        public string GetSender(int id)
        {
            return svc.GetSenders()[id].Name;
        }

        public bool AddMessages(string customerNumber, string pin, int senderId, int localId, string phone, string text, out int limit)
        {
            // The service takes an array of messages, so the single message is wrapped in a
            // one-element array.
            var oneMessage = new pl.isklep24.ssl.SmsMessage[] { new pl.isklep24.ssl.SmsMessage() };
            oneMessage[0].LocalId = localId;
            oneMessage[0].Phone = phone;
            oneMessage[0].Text = text;
            // This call passes the credentials and sender itself rather than relying on an earlier
            // Login call, and it hands the service's limit straight to the caller through the out
            // parameter.
            var resMessage = svc.AddMessages(customerNumber, pin, senderId, oneMessage, out limit);

            // Success here means only that the service returned at least one result. The content
            // of that result is not checked, so one returned entry gives true and an empty array
            // gives false.
            if (resMessage.Length == 0)
                return false;

            return true;
        }
    }
}
