using System;

using Dalnerix.LORDAVEL.Internet.WS.Common.Result;

namespace Dalnerix.LORDAVEL.Internet.WS.Common.Exception
{
  /// <summary>
  /// ValidationStatus is never set by these constructors, so callers assign it after construction.
  /// </summary>
  public class DownloadVatStatusException : System.Exception
  {
    public ResultEx ValidationStatus { get; set; }

    public DownloadVatStatusException(string message)
        : base(message)
    {
      
    }

    public DownloadVatStatusException(string message, System.Exception innerException)
        : base(message, innerException)
    {
      
    }

    public DownloadVatStatusException()
    {
     
    }


  }
}
