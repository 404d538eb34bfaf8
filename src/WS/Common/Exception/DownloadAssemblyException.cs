/*
 * Exception that keeps a message and the underlying cause from a failed assembly download.
 */
namespace Dalnerix.LORDAVEL.Internet.WS.Common.Exception
{
  public class DownloadAssemblyException : System.Exception
  {
    public DownloadAssemblyException(string message, System.Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
