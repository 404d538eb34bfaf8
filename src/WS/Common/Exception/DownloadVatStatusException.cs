using Dalnerix.LORDAVEL.Internet.WS.Common.Result;

namespace Dalnerix.LORDAVEL.Internet.WS.Common.Exception
{
  /// <summary>
  /// ValidationStatus is set by the constructor that takes the validation result; the others leave it null.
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

    public DownloadVatStatusException(ResultEx validationStatus)
        : base(validationStatus.Message)
    {
      ValidationStatus = validationStatus;
    }


  }
}
