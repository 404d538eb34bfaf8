/*
 * OK is 0, so default(Result) equals OK.
 */
namespace Dalnerix.LORDAVEL.Internet.WS.Common.Result
{
	public enum Result
	{
		OK,
		FAIL
	}
}
