/*
 * Static helpers that build ResultEx values: success with or without a message, and failure with a
 * required message.
 */
namespace Dalnerix.LORDAVEL.Internet.WS.Common.Result
{
  public abstract class ResultFactory
  {

    public static ResultEx CreateOk()
    {
      return new ResultEx(Result.OK, null);
    }

    public static ResultEx CreateOk(string message)
    {
       return new ResultEx(Result.OK, message);
    }

    public static ResultEx CreateFail(string message)
    {
      return new ResultEx(Result.FAIL, message);
    }
  }
}
