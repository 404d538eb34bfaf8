/*
 * Exposes three COM-callable checks that each return a Byte of 1 or 0: one reports whether the
 * machine has a usable network interface, and two make a single call to a remote WCF service over
 * BasicHttpBinding. The two service methods take an int count of seconds from 1 January 1990 and
 * turn it into a DateTime. Each then opens a ServiceClient, makes one call, and closes or aborts
 * the channel before returning.
 */
using System;
using System.ServiceModel;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace Dalnerix.LORDAVEL.Internet
{

    /// <summary>
    /// COM clients find the class by this ProgId and Guid, and with ClassInterfaceType.None they
    /// reach it only through IInformationWszystkoPL.
    /// </summary>
    [ProgIdAttribute("CALREBEX.XLInformacjeWszystkoPL.2022.0")]
    [GuidAttribute("5e093a1c-88d8-491e-bd19-6c674e863983")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class InformationWszystkoPL : IInformationWszystkoPL
    {
        #region IInformationWszystkoPL Members

        /// <summary>
        /// Returns a Byte rather than a bool so COM callers get a plain 0 or 1. A result of 1 only
        /// means some interface is up and is not loopback or tunnel, not that the service can be
        /// reached.
        /// </summary>
        public Byte GetIsNetworkAvailable()
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                return 1;
            }

            else
            {
                return 0;
            }
        }

        public Byte GetNewInfoWszystkoFromDate(int dataClarionTS)
        {
            Dalnerix.LORDAVEL.Internet.WszystkoPLInformation.ServiceClient service = null;

            try
            {
                DateTime startDate;
                DateTime date;

                startDate = new DateTime(1990, 1, 1);
                // For example, 86400 gives 1990-01-02 00:00. Negative values land before 1990, and
                // the int range covers only about 68 years either way.
                date = startDate.AddSeconds(dataClarionTS);

                BasicHttpBinding b = new BasicHttpBinding();

                EndpointAddress endpoint = new EndpointAddress("http://osos.infor.pl/IServices/Information");

                service = new Dalnerix.LORDAVEL.Internet.WszystkoPLInformation.ServiceClient(b, endpoint);

                // Any exception, network or service fault included, ends in the catch and yields
                // 0, so 0 does not tell "nothing new" apart from "call failed".
                if (service.GetNewInfoWszystko(null, null, date) == true)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
            finally
            {
                // A faulted channel can only be aborted: Close would throw from here.
                if (service != null && service.State == CommunicationState.Faulted)
                    service.Abort();
                else
                    service?.Close();
            }
        }

        /// <summary>
        /// This method has no catch, so an exception from the service call reaches the COM caller
        /// after the finally block has closed or aborted the channel.
        /// </summary>
        public Byte GetNewWazneInfoFromDate(int dataClarionTS)
        {
            DateTime date;
            Dalnerix.LORDAVEL.Internet.WszystkoPLInformation.ServiceClient service = null;
            Byte result;

            DateTime startDate;
            startDate = new DateTime(1990, 1, 1);
            date = startDate.AddSeconds(dataClarionTS);

            BasicHttpBinding b = new BasicHttpBinding();

            EndpointAddress endpoint = new EndpointAddress("http://osos.infor.pl/IServices/Information");

            service = new Dalnerix.LORDAVEL.Internet.WszystkoPLInformation.ServiceClient(b, endpoint);

            try
            {
                // Any positive message count for "RRW" since date maps to 1.
                if (service.GetNewMessagesNumber("RRW", date) > 0)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            finally
            {
                if (service.State == CommunicationState.Faulted)
                    service.Abort();
                else
                    service.Close();
            }
            return result;
        }

        private DateTime GetFromClarionTS(int dataClarionTS)
        {
            DateTime startDate = new DateTime(1990, 1, 1);
            return startDate.AddSeconds(dataClarionTS);
        }

        #endregion
    }
}
