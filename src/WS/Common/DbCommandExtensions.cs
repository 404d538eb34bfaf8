/*
 * Adds a named parameter to a command in one call; the command creates the parameter itself, so it
 * matches the command's provider.
 */
using System.Data.Common;

namespace Dalnerix.LORDAVEL.Internet.WS.Common
{
	public static class DbCommandExtensions
	{
		public static void AddParameter(this DbCommand cmd, string parameterName, object value)
		{
			DbParameter dbParameter = cmd.CreateParameter();
			dbParameter.ParameterName = parameterName;
			dbParameter.Value = value;
			cmd.Parameters.Add(dbParameter);
		}
	}
}
