/*
 * Fetches an assembly's bytes from the UslugiWrnty web service and stores them through a
 * DatabaseAssembly instance that the class creates itself. Version checks and lookups are passed
 * straight to that same instance. Any failure during the fetch or the save reaches the caller as a
 * DownloadAssemblyException.
 */
using Dalnerix.LORDAVEL.Internet.WS.Common.Infrastructure;
using Dalnerix.LORDAVEL.Internet.WS.Common.Exception;
using Dalnerix.LORDAVEL.Internet.WS.Common.Model;

namespace Dalnerix.LORDAVEL.Internet.WS.Common.Logic.Download
{
    public class DownloadAssembly
    {
        private DatabaseAssembly DatabaseAssembly;

        public DownloadAssembly()
        {
            DatabaseAssembly = new DatabaseAssembly();
        }

        public void Download(int type, string name,  string version)
        {
            try
            {
                // ServicePointManager is static, so turning off the Expect: 100-continue header
                // here affects every later HTTP request in the process.
                System.Net.ServicePointManager.Expect100Continue = false;

                UslugiWrnty.UslugiWrnty lib = new UslugiWrnty.UslugiWrnty();

                lib.Credentials = System.Net.CredentialCache.DefaultCredentials;

                // The arguments go in this order: hash key, IP address, two empty strings,
                // version, then name.
                byte[] arrFile = lib.PobierzBibliotekeUslugi(Properties.HASPHashKey, Properties.IPAddress, "", "", version, name);

                // The save runs only if the service call returned without throwing.
                DatabaseAssembly.SaveAssembly(type, name, version, arrFile);
            }
            catch (System.Exception e)
            {
                // The message carries the whole inner exception text, including its stack trace,
                // and the original exception is kept as the inner exception.
                throw new DownloadAssemblyException(e.ToString(), e);
            }
        }

        /// <summary>
        /// DatabaseAssembly alone decides the result and what gets written to newVersion.
        /// </summary>
        public bool IsAvailableNewVersion(int type, string name, ref string newVersion)
        {
            return DatabaseAssembly.IsAvailableNewVersion(type, name, ref newVersion);
        }
        public Assembly GetAssemblyByTypeAndName(int type, string name)
        {
            return DatabaseAssembly.GetAssemblyByTypeAndName(type, name);
        }
    }
}
