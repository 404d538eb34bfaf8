using System.Web;

namespace Dalnerix.LORDAVEL.Internet
{
    /// <summary>
    /// Web helpers of ImportBankowKir; the request goes through WebServices.SoapRequestSender.
    /// </summary>
    internal static class WebUtils
    {
        public static string UrlEncode(string text)
        {
            return HttpUtility.UrlEncode(text);
        }

        public static object WyslijZapytanie(string url, string soapAction, string xml)
        {
            return WebServices.SoapRequestSender.SendRequest(url, soapAction, xml);
        }
    }
}
