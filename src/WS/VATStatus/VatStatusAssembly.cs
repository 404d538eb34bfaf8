/*
 * Looks up an assembly record by a fixed type key and file name, has a download validator check
 * it, downloads a newer version when one is reported, and then loads the assembly from the record.
 * A failed validation throws before any download or load.
 */
using System.Reflection;
using Dalnerix.LORDAVEL.Internet.WS.Common.Exception;
using Dalnerix.LORDAVEL.Internet.WS.Common.Logic.Download;
using Dalnerix.LORDAVEL.Internet.WS.Common.Logic.Download.Validator;

namespace Dalnerix.LORDAVEL.Internet.WS.VATStatus
{
    public abstract class VatStatusAssembly
    {
        private const int VatStatusType = -2;

        private static readonly string AssemblyFileName = "01_Cloud/LORDAVEL.Internet.WS.VATStatus";

        public static Assembly Load()
        {
            var downloadAssembly = new DownloadAssembly();
            var assemblyModel = downloadAssembly.GetAssemblyByTypeAndName(VatStatusType, AssemblyFileName);
            var newVersion = assemblyModel.Version;

            // newVersion is passed by ref, so the validator can change it before the new-version
            // check reads it.
            var result = new DownloadValidator().Validate(AssemblyFileName, ref newVersion);
            if (!result.IsOk())
            {
                throw new DownloadVatStatusException(result);
            }

            // The same ref variable goes in here, and its value after this call is the version
            // handed to Download.
            if (downloadAssembly.IsAvailableNewVersion(VatStatusType, AssemblyFileName, ref newVersion))
            {
                downloadAssembly.Download(VatStatusType, AssemblyFileName, newVersion);
                // The record is fetched again so that Load works on the entry as it stands after
                // the download.
                assemblyModel = downloadAssembly.GetAssemblyByTypeAndName(VatStatusType, AssemblyFileName);
            }
            return assemblyModel.Load();
        }
    }
}
