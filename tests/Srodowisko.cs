using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Npgsql;

namespace Tests
{
	/// <summary>
	/// What the tests run on: the stand-in server, started once on a free port with every web
	/// request proxied to it, and a PostgreSQL database made fresh from the schema in src/.
	/// </summary>
	public static class Srodowisko
	{
		private static readonly Lazy<int> port = new Lazy<int>(() =>
		{
			TcpListener wolny = new TcpListener(IPAddress.Loopback, 0);
			wolny.Start();
			int p = ((IPEndPoint)wolny.LocalEndpoint).Port;
			wolny.Stop();
			new StandInServer.Serwer(p).Start();
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + p + "/");
			return p;
		});

		private static readonly Lazy<string> baza = new Lazy<string>(() =>
		{
			string nazwa = "backend_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
			string serwer = "Host=127.0.0.1;Port=" + PgPort + ";Username=" + PgUser + ";Password=" + PgPassword;
			using (NpgsqlConnection c = new NpgsqlConnection(serwer + ";Database=postgres"))
			{
				c.Open();
				new NpgsqlCommand("CREATE DATABASE " + nazwa, c).ExecuteNonQuery();
			}
			using (NpgsqlConnection c = new NpgsqlConnection(serwer + ";Database=" + nazwa))
			{
				c.Open();
				new NpgsqlCommand(File.ReadAllText(Plik("schema.sql")), c).ExecuteNonQuery();
			}
			return nazwa;
		});

		public static int Port => port.Value;

		public static string PgPort => Environment.GetEnvironmentVariable("PGPORT") ?? "5432";

		public static string PgUser => Environment.GetEnvironmentVariable("BACKEND_PGUSER") ?? "backend";

		public static string PgPassword => Environment.GetEnvironmentVariable("BACKEND_PGPASSWORD") ?? "backend";

		/// <summary>
		/// The OLE DB style connection string that the library takes, for a fresh database.
		/// </summary>
		public static string ConnectionString => PolaczenieDo(baza.Value);

		public static string PolaczenieDo(string database)
		{
			return "Provider=PostgreSQL;Server=127.0.0.1;Port=" + PgPort + ";Database=" + database + ";UUI=" + PgUser + ";UPW=" + PgPassword;
		}

		public static string Plik(string nazwa)
		{
			return Path.Combine(Path.GetDirectoryName(typeof(Srodowisko).Assembly.Location), "data", nazwa);
		}
	}
}
