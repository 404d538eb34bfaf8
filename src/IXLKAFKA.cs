/*
 * Declares a COM-visible dual interface whose four methods all return bool.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalnerix.LORDAVEL.Internet
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[Guid("F4C78E7F-2EBB-41E1-A8EA-A473D6974177")]
	public interface IXLKAFKA
	{
		/// <summary>
		/// Host and port both arrive as strings.
		/// </summary>
		bool Init(string uslugaKolejiHost, string uslugaKolejiPort);

		bool DodajTopic(string topic);

		/// <summary>
		/// Quantity changes are decimal, so fractional amounts pass through.
		/// </summary>
		bool ZmienStany(string topic, int TwrNumer, int TpaId, int MagId, decimal IloscZmiana, decimal iloscZmiana_Rezerwacja);

		bool SprawdzPolaczenie();
	}
}
