/*
 * Declares a COM-visible dual interface, callable through vtable or IDispatch; each method reports
 * its outcome as a byte.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalnerix.LORDAVEL.Internet
{
	/// <summary>
	/// COM clients bind to this interface by this Guid, so changing it breaks already compiled
	/// callers.
	/// </summary>
	[ComVisible(true)]
	[Guid("5cee16b7-b700-4ee3-8364-c70381066092")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IInformationWszystkoPL
	{
		byte GetIsNetworkAvailable();

		byte GetNewInfoWszystkoFromDate(int dataClarionTS);

		byte GetNewWazneInfoFromDate(int dataClarionTS);
	}
}
