/*
 * Returns the text form of the first IPv4 address resolved for this machine's host name, and First
 * throws when there is none.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Dalnerix.LORDAVEL.Internet.WS.Common
{
	internal class NetworkHelper
	{
		public static string GetLocalIPAddress()
		{
			return Dns.GetHostEntry(Dns.GetHostName()).AddressList.First((IPAddress ip) => ip.AddressFamily == AddressFamily.InterNetwork).ToString();
		}
	}
}
