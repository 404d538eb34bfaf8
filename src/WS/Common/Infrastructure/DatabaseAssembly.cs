/*
 * Stores and reads versioned binary assemblies in CDN.DaneBinarne, keyed by type id and code.
 * GetAssemblyByTypeAndName loads the stored version and bytes. IsAvailableNewVersion compares that
 * record with the caller's version. SaveAssembly writes a record back. All three use the shared
 * Properties.Connection and report database failures as DownloadAssemblyException.
 */
using System;
using Dalnerix.LORDAVEL.Internet.WS.Common.Exception;

namespace Dalnerix.LORDAVEL.Internet.WS.Common.Infrastructure
{
  public class DatabaseAssembly
  {
    #region Constants
    public const string SELECT_GETASSEMBLY =
      "SELECT DAB_Nazwa, DAB_Dane FROM CDN.DaneBinarne WHERE DAB_TypId = {0} AND DAB_Kod = '{1}'";
    public const string DAB_NAZWA = "DAB_Nazwa";
    public const string DAB_DANE = "DAB_Dane";

    private const string SELECT_GETASSEMBLY_PARAMETERIZED =
      "SELECT DAB_Nazwa, DAB_Dane FROM CDN.DaneBinarne WHERE DAB_TypId = @DAB_TypId AND DAB_Kod = @DAB_Kod";
    #endregion

    #region Public methods
    public bool IsAvailableNewVersion(int type, string name, ref string newVersion)
    {
      Model.Assembly assemblyInDb = GetAssemblyByTypeAndName(type, name);
      System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(852);

      // A download is needed when the caller's version differs from the stored one ("2.1" against
      // "2.0") or when the stored bytes decode with code page 852 to an empty string; newVersion
      // itself is never changed.
      if ((!newVersion.Equals(assemblyInDb.Version)) ||
          (encoding.GetString(assemblyInDb.Data).Equals(String.Empty)))
      {
        return true;
      }
      return false;
    }

    public void SaveAssembly(int type, string name, string version, byte[] data)
    {
      Model.Assembly assemblyInDb = new Model.Assembly(type, name, version, data);
      try
      {
        OleDBAdapter conn = Properties.Connection;
        bool isPsql = conn.IsPSQL();

        // When IsPSQL is true, a text UPDATE runs that only touches rows whose DAB_Opt is -1 or
        // the current operator and whose DAB_OptKod is -1, and it inserts nothing; otherwise the
        // CDN.DaneBinarne_Upd procedure gets the same parameters.
        var cmd = isPsql
          ? conn.CreateCommand("UPDATE CDN.DaneBinarne SET DAB_TypId = @DAB_TypId,DAB_Kod = @DAB_Kod, DAB_Nazwa = @DAB_Nazwa, DAB_Dane = @DAB_Dane WHERE DAB_TypId = @DAB_TypId AND DAB_Kod = @DAB_Kod AND DAB_Opt IN (-1, @DAB_Opt) AND DAB_OptKod = -1")
          : conn.CreateCommand("CDN.DaneBinarne_Upd");
        cmd.CommandType = isPsql ? System.Data.CommandType.Text : System.Data.CommandType.StoredProcedure;

        cmd.AddParameter("@DAB_TypId", assemblyInDb.Type);
        cmd.AddParameter("@DAB_Kod", assemblyInDb.Name);
        cmd.AddParameter("@DAB_Nazwa", assemblyInDb.Version);
        cmd.AddParameter("@DAB_Dane", assemblyInDb.Data);
        cmd.AddParameter("@DAB_Opt", Properties.OperatorNumber);
        cmd.ExecuteNonQuery();
      }
      catch (System.Data.SqlClient.SqlException se)
      {
        // Only SqlException is wrapped here; other exception types propagate unchanged.
        throw new DownloadAssemblyException(se.ToString(), se);
      }
    }

    public Model.Assembly GetAssemblyByTypeAndName(int type, string name)
    {
      Model.Assembly assemblyInDb = new Model.Assembly(type, name);
      try
      {
        var dt = new System.Data.DataTable();

        var cmd = Properties.Connection.CreateCommand(SELECT_GETASSEMBLY_PARAMETERIZED);
        cmd.AddParameter("@DAB_TypId", type);
        cmd.AddParameter("@DAB_Kod", name ?? String.Empty);
        var reader = cmd.ExecuteReader();
        dt.Load(reader);
        // Version and Data are set only when exactly one row matches; zero or several rows leave
        // the object as its two-argument constructor built it.
        if (dt.Rows.Count == 1)
        {
          var row = dt.Rows[0];

          assemblyInDb.Version = row[DAB_NAZWA].ToString();
          assemblyInDb.Data = (byte[]) row[DAB_DANE];
        }
      }
      catch (System.Exception e)
      {
        // Any failure, including a failed byte[] cast of DAB_Dane, is rethrown wrapped.
        throw new DownloadAssemblyException(e.ToString(), e);
      }
      return assemblyInDb;

    }

    #endregion
  }
}
