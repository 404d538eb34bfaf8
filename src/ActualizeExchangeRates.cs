/*
 * Downloads one day's table of exchange rates from a SOAP web service and writes each database
 * currency's rate through XLSetExchangeRate, exposed as a COM class. The caller sets
 * ConnectionString, and optionally WebServiceURL and CourseNumber, then calls ExchangeRates or
 * ExchangeRatesByDay and reads LogInfo afterwards. Both entry points go through _ExchangeRates,
 * which fetches the XML, checks its date, reads the base currency and currency list, then runs one
 * write command per currency found. Return codes are 0 for success, 1 when the service returns no
 * data or a table for another day, and 2 when the date string cannot be parsed.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Net;
using System.Data;
using System.Globalization;
using System.Text;
using Dalnerix.LORDAVEL.Internet.WS.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using Dalnerix.LORDAVEL.Internet.Properties;

namespace Dalnerix.LORDAVEL.Internet
{
	/// <summary>
	/// Aktualizatory kursów walut
	/// </summary>
	[Guid("df02d108-41c8-400f-a0dc-f77edb1f3087")]
	[ProgId("CALREBEX.XLXLAktualizacje.KursyWalut.2022.0")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ActualizeExchangeRates : IXLExchangeRates
	{
		/// <summary>
		/// Typ pobieranego kursy
		/// </summary>
		public enum	RatesType
		{
			/// <summary>
			/// ExchangeRatesByDay accepts these integer values; average uses its own table code,
			/// while buying and selling share one table and differ only in which column is read.
			/// </summary>
			average = 0,
			buying = 1,
			selling = 2
		}

		/// <summary>
		/// Must be non-empty before a rate call, otherwise _ExchangeRates throws
		/// ApplicationException; only the empty string is checked.
		/// </summary>
		public	string	ConnectionString
		{
			set	{ mConnectionString	= value; }
			get	{ return mConnectionString; }
		}

		public string WebServiceURL
		{
			set { mWebServiceURL = value; }
			get { return mWebServiceURL; }
		}

		public ushort CourseNumber
		{
			set { mCourseNumber = value; }
			get { return mCourseNumber; }
		}

		/// <summary>
		/// Holds only the entries of the latest call, each prefixed with a space.
		/// </summary>
		public string LogInfo
		{
			get { return mLogInfo.ToString(); }
		}

		/// <summary>
		/// Requests average rates for the current moment; the time part is ignored because the
		/// returned table's date is compared as yyyy-MM-dd.
		/// </summary>
		public byte	ExchangeRates()
		{
			return _ExchangeRates(RatesType.average, DateTime.Now);
		}

		/// <summary>
		/// An undefined type such as 7 falls back to average; the day is parsed with the current
		/// culture, and a failed parse returns 2 without contacting the service.
		/// </summary>
		public byte ExchangeRatesByDay(int exchangeRateType, string exchangeRateDay)
		{
			if (!Enum.IsDefined(typeof(RatesType), exchangeRateType))
				exchangeRateType = (int)RatesType.average;

			DateTime outValue;
			if (DateTime.TryParse(exchangeRateDay, out outValue))
				return _ExchangeRates((RatesType)exchangeRateType, outValue);
			else 
				return 2;
		}

		/// <summary>
		/// Returns 0 after writing every currency found in the table, or 1 before any database work
		/// when the service gives nothing usable; exceptions propagate after the adapter is
		/// disposed.
		/// </summary>
		private byte _ExchangeRates(RatesType type, DateTime exchangeDate)
		{
			OleDBAdapter db = null;
			// Clearing first keeps LogInfo limited to this call.
			mLogInfo.Remove(0, mLogInfo.Length);

			try
			{
				if	(mConnectionString == "")
					throw new ApplicationException("Brak ConnectionString");

				System.Xml.XmlNode xmlDataXML = null;
				string pCurrencySymbol = "";
				XmlNode xmlDataChildNode = null;
				string pSource;
				string pBaseCurrency;

				decimal pExchangeRate;
				decimal multiplier;

                // Sets TLS 1.2 on the process-wide ServicePointManager, so it also affects other
                // connections made in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                KursyWalutNBP.KursyWalutNBPEx webService = new Dalnerix.LORDAVEL.Internet.KursyWalutNBP.KursyWalutNBPEx();
                {
                    webService.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    webService.Url = mWebServiceURL;
                    string tableCode = type == RatesType.average ? Resources.ADKodTabeliKursowSrednich : Resources.ADKodTabeliKupnaSprzedazy;
                    xmlDataXML = webService.PobierzKursyZDnia(tableCode, exchangeDate);
                }

                if (xmlDataXML == null)
                    return 1;

                // A table dated differently from the requested day returns 1 and writes nothing.
                if (xmlDataXML.SelectSingleNode("//data_poz").InnerText != exchangeDate.ToString("yyyy-MM-dd"))
                    return 1;

                // opis zrodla kursu
                xmlDataChildNode = xmlDataXML.SelectSingleNode("//pozycja");
                // Without a pozycja element the source text falls back to the fixed "NBP".
                if (xmlDataChildNode == null)
                    pSource = "NBP";
                else
                    pSource = xmlDataChildNode.InnerText + Resources.ADOpisZrodlaKursu;

                db = new OleDBAdapter(mConnectionString);

                // The base currency is taken from the first column of the first row.
                using (System.Data.Common.DbDataReader readerBase = db.CreateCommand(Resources.ADZapytanieWalutaBazowa).ExecuteReader())
                {
                    readerBase.Read();
                    pBaseCurrency = readerBase.GetString(0);
                }

                List<string> currencylist = new List<string>();

                // Symbols are read fully into a list so that no reader is still open while the
                // write commands run on the same adapter.
                using (System.Data.Common.DbDataReader readerSymbols = db.CreateCommand("SELECT symbol FROM [dbo].[CURRENCIES] WHERE [symbol] <> 'EUR'").ExecuteReader())
                {
                    while (readerSymbols.Read())
                    {
                        currencylist.Add(readerSymbols.GetString(0));
                    }
                }

                foreach (string symbol in currencylist)
                {
                    pCurrencySymbol = symbol;

                    XmlNode xmlDataChildNodeX = xmlDataXML.SelectSingleNode($"//pozycja[kod_waluty={Resources.ADKodWalutySymbolSzukaj}" + pCurrencySymbol + @"']");
                    // Missing rates are logged, except for the base currency, which is compared
                    // case-insensitively.
                    if (xmlDataChildNodeX == null)
                    {
                        if (pCurrencySymbol.ToUpper() != pBaseCurrency.ToUpper())
                            mLogInfo.AppendFormat(" Brak kursu dla waluty: {0}", pCurrencySymbol);
                        continue;
                    }

                    // Kurs po przeliczeniu
                    multiplier = Convert.ToDecimal(xmlDataChildNodeX.ChildNodes[1].InnerText.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

                    // Child node 1 gives the multiplier, node 3 the rate for average or buying and
                    // node 4 for selling; commas are replaced by the current culture's separator,
                    // so "4,3215" becomes "4.3215" where the separator is a period.
                    if (type == RatesType.average || type == RatesType.buying)
                        pExchangeRate = Convert.ToDecimal(xmlDataChildNodeX.ChildNodes[3].InnerText.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                    else if (type == RatesType.selling)
                        pExchangeRate = Convert.ToDecimal(xmlDataChildNodeX.ChildNodes[4].InnerText.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                    else
                        pExchangeRate = 0;

                    // utworzenie polecenia SQL                    
                    string query;
                    // When IsPSQL is true the function is called through SELECT with arguments in
                    // fixed order; otherwise only the name is given, and IsMSSQL marks it as a
                    // stored procedure using named parameters.
                    if (db.IsPSQL())
                        query = "SELECT * FROM dbo.XLSetExchangeRate(@symbol, @date, @value, @multipler, @course_number, 'NBP')";
                    else
                        query = "dbo.XLSetExchangeRate";

                    using (System.Data.Common.DbCommand cmd = db.CreateCommand(query))
                    {
                        if (db.IsMSSQL())
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        System.Data.IDbDataParameter param;

                        // parametry procedury
                        param = cmd.CreateParameter();
                        param.ParameterName = "@symbol";
                        param.DbType = DbType.String;
                        param.Size = 5;
                        param.Value = pCurrencySymbol;
                        cmd.Parameters.Add(param);

                        param = cmd.CreateParameter();
                        param.ParameterName = "@date";
                        param.DbType = DbType.DateTime;
                        param.Value = exchangeDate;
                        cmd.Parameters.Add(param);

                        param = cmd.CreateParameter();
                        param.ParameterName = "@course_number";
                        param.DbType = DbType.Int32;
                        param.Value = (int)CourseNumber;
                        cmd.Parameters.Add(param);

                        param = cmd.CreateParameter();
                        param.ParameterName = "@multipler";
                        param.DbType = DbType.Decimal;
                        // Precision 5 with scale 0 allows whole multipliers up to 99999.
                        param.Precision = 5;
                        param.Scale = 0;
                        param.Value = multiplier;
                        cmd.Parameters.Add(param);

                        param = cmd.CreateParameter();
                        param.ParameterName = "@value";
                        param.DbType = DbType.Decimal;
                        // Precision 7 with scale 4 allows rates up to 999.9999.
                        param.Precision = 7;
                        param.Scale = 4;
                        param.Value = pExchangeRate;
                        cmd.Parameters.Add(param);

                        param = cmd.CreateParameter();
                        param.ParameterName = "@message";
                        param.DbType = DbType.String;
                        param.Size = 255;
                        param.Value = pSource;
                        cmd.Parameters.Add(param);

                        // Each currency is written by its own call with no enclosing transaction,
                        // so an exception midway leaves earlier currencies already written.
                        cmd.ExecuteNonQuery();

                        // A multiplier of 100, symbol ABC, rate 2.5 and base XYZ give " [100]ABC =
                        // 2.5000 XYZ".
                        mLogInfo.AppendFormat(" [{0}]{1} = {2:f4} {3}", multiplier, pCurrencySymbol, pExchangeRate, pBaseCurrency);
                    }
                }
            }
            catch (SqlException sqlExc)
            {
                throw sqlExc;
            }
			catch (Exception exc)
            {
                throw exc;
            }
			finally
			{
				// Runs on every path, including the early returns of 1, although those occur
				// before the adapter exists.
				if ( db != null )
					db.Dispose();
			}

			// Reached only after the whole currency loop completes.
			return 0;            
        }


        #region prywatne
        // implementacja

        string		mConnectionString	= String.Empty;			// connection string do bazy bez providera
        /// <summary>
        /// Default address comes from application settings until the caller overrides
        /// WebServiceURL.
        /// </summary>
        string      mWebServiceURL = Dalnerix.LORDAVEL.Internet.Properties.Settings.Default.TelleNor_KursyWalutNBP_KursyWalutNBPEx;
        ushort		mCourseNumber		= 1;
        /// <summary>
        /// Shared by all calls on this instance and cleared at the start of each.
        /// </summary>
        StringBuilder mLogInfo = new StringBuilder();			// log dzialania aktualizatora
        #endregion

    }
}
