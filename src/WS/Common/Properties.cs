/*
 * Keeps process-wide static settings: the shared adapter, the HASP key number, the operator
 * number, and the local IPv4 address captured when the class is first used. Connection must be set
 * before the version properties are read.
 */
using System.Data.Common;

namespace Dalnerix.LORDAVEL.Internet.WS.Common
{
	public class Properties
	{
		private static OleDBAdapter _Connection;

		private static string _HASPKeyNumber;

		private static int _OperatorNumber;

		public static string IPAddress;

		public static OleDBAdapter Connection
		{
			get
			{
				return _Connection;
			}
			set
			{
				_Connection = value;
			}
		}

		public static string HASPKeyNumber
		{
			get
			{
				return _HASPKeyNumber;
			}
			set
			{
				_HASPKeyNumber = value;
			}
		}

		public static int OperatorNumber
		{
			get
			{
				return _OperatorNumber;
			}
			set
			{
				_OperatorNumber = value;
			}
		}

		public static string HASPHashKey => HaspKeyHasher.Hash(HASPKeyNumber);

		public static string XLVersionFull
		{
			get
			{
				string result = null;
				// Each read runs the query again; with several rows the last one wins, and with
				// none the result is null.
				using (DbDataReader dbDataReader = Connection.CreateCommand("SELECT Wartosc FROM CALREBEX.Ustawienia WHERE Opcja = 'VER_BZ'").ExecuteReader())
				{
					while (dbDataReader.Read())
					{
						result = dbDataReader.GetString(0);
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Keeps the first and second dot-separated parts, so 2023.1.5 becomes 2023.0.1; fewer than
		/// two parts throws.
		/// </summary>
		public static string XLVersion => XLVersionFull.Split('.')[0] + ".0." + XLVersionFull.Split('.')[1];

		static Properties()
		{
			IPAddress = NetworkHelper.GetLocalIPAddress();
		}
	}
}
