/*
 * Wraps one open database connection, choosing OLE DB or PostgreSQL from the text of the given
 * connection string. The constructor builds and opens the connection. Callers get commands bound
 * to it through CreateCommand, and Dispose closes it. IsMSSQL and IsPSQL report which branch the
 * constructor took.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using Npgsql;

namespace Dalnerix.LORDAVEL.Internet.WS.Common
{
	public class OleDBAdapter : IDisposable
	{
		private DbConnection _connection;

		private enum ServerType
		{
			SQL,
			PSQL
		}

		private ServerType _serverType;

		private bool _disposed;

		public OleDBAdapter(string ConnectionString)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
			// Any string containing PostgreSQL, in any letter case, takes the PostgreSQL branch,
			// and every other string goes through OLE DB.
			if (!ConnectionString.ToUpper().Contains("PostgreSQL".ToUpper()))
			{
				_connection = new OleDbConnection(builder.ConnectionString.Replace("Mode=Share Deny Write;", ""));
				_connection.ConnectionString = builder.ConnectionString.Replace("Mode=Share Deny Write;", "");
				_serverType = ServerType.SQL;
			}
			else
			{
				NpgsqlConnectionStringBuilder npgsqlConnectionStringBuilder = new NpgsqlConnectionStringBuilder();
				// OLE DB style keys are copied onto Npgsql settings, and the password has two
				// fixed marker strings removed first.
				if (builder.TryGetValue("UUI", out var value))
				{
					npgsqlConnectionStringBuilder.Username = value.ToString();
				}
				if (builder.TryGetValue("UPW", out value))
				{
					npgsqlConnectionStringBuilder.Password = value.ToString().Replace("PWD_MARKER_A", "").Replace("PWD_MARKER_B", "");
				}
				if (builder.TryGetValue("Server", out value))
				{
					npgsqlConnectionStringBuilder.Host = value.ToString();
				}
				if (builder.TryGetValue("Database", out value))
				{
					npgsqlConnectionStringBuilder.Database = value.ToString();
				}
				// Without a UUI key the connection falls back to integrated security.
				if (string.IsNullOrEmpty(npgsqlConnectionStringBuilder.Username))
				{
					npgsqlConnectionStringBuilder.IntegratedSecurity = true;
				}
				if (builder.TryGetValue("Port", out value))
				{
					// A non-numeric Port value makes int.Parse throw, so construction fails before
					// any connection exists.
					npgsqlConnectionStringBuilder.Port = int.Parse(value.ToString());
				}
				_connection = new NpgsqlConnection(npgsqlConnectionStringBuilder.ConnectionString.Replace("Mode=Share Deny Write;", ""));
				_connection.ConnectionString = npgsqlConnectionStringBuilder.ConnectionString.Replace("Mode=Share Deny Write;", "");
				_serverType = ServerType.PSQL;
			}
			_connection.Open();
		}

		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}
			// The flag turns a second Dispose call into a no-op, so the connection is closed only
			// once.
			_connection.Close();
			_disposed = true;
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		public DbCommand CreateCommand(string command)
		{
			DbCommand dbCommand = _connection.CreateCommand();
			dbCommand.CommandText = command;
			return dbCommand;
		}

		public bool IsMSSQL()
		{
			return _serverType == ServerType.SQL;
		}

		public bool IsPSQL()
		{
			return _serverType == ServerType.PSQL;
		}
	}
}
