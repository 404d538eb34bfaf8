/*
 * Pairs an outcome value with an optional message, and IsOk reports whether that outcome equals
 * Result.OK.
 */
using System;

namespace Dalnerix.LORDAVEL.Internet.WS.Common.Result
{
  public class ResultEx
  {
    #region properties
    
    public Result Result { get; set; }

    public String Message { get; set; }
    #endregion

    #region constructors

    public ResultEx() { }

    public ResultEx(Result result, String message)
    {
      Result = result;
      Message = message;
    }
    #endregion

    #region public methods
    public bool IsOk()
    {
      // A ResultEx built by the parameterless constructor keeps its default Result.
      return Result.OK.Equals(Result);
    }

    #endregion
  }
}
