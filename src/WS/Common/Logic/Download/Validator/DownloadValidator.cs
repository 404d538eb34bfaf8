/*
 * Asks the UslugiWrnty service to check a library by name, the caller's version and
 * Properties.XLVersion. It then passes the returned XmlNode through an ordered list of steps. The
 * first step that does not return ok has its result returned. When every step passes, an ok result
 * is returned instead. A step may rewrite verAssembly through the ref parameter, so the caller can
 * get back a different version from the one it sent.
 */
using System.Collections.Generic;
using Dalnerix.LORDAVEL.Internet.WS.Common.Logic.Download.Validator.Step;
using System.Xml;
using Dalnerix.LORDAVEL.Internet.WS.Common.Exception;
using Dalnerix.LORDAVEL.Internet.WS.Common.Result;

namespace Dalnerix.LORDAVEL.Internet.WS.Common.Logic.Download.Validator
{
    public class DownloadValidator
    {
        private List<IDownloadValidatorStep> Steps;

        private static DownloadValidator Instance;

        public DownloadValidator()
        {
            Init();
        }

        private void Init()
        {
            Steps = new List<IDownloadValidatorStep>();

            // This step must run first because it is the one that rejects a null node. AcceptStep
            // dereferences the node without checking it.
            Steps.Add(new BusinessLogicNotAvailableStep());
            Steps.Add(new AcceptStep());
        }

        public ResultEx Validate(string nameAssembly, ref string verAssembly)
        {
            ResultEx result;

            System.Net.ServicePointManager.Expect100Continue = false;

            UslugiWrnty.UslugiWrnty lib = new UslugiWrnty.UslugiWrnty();

            lib.Credentials = System.Net.CredentialCache.DefaultCredentials;

            try
            {
                // The value sent is the caller's verAssembly as it stood before any step ran.
                XmlNode node = lib.WeryfikujBibliotekeUslugiXL(Properties.HASPHashKey, Properties.IPAddress, "", "", verAssembly, Properties.XLVersion, nameAssembly);

                foreach (IDownloadValidatorStep step in Steps)
                {
                    result = step.Validate(nameAssembly, node, ref verAssembly);

                    // Later steps are skipped once a step fails, but verAssembly keeps any change
                    // an earlier step made.
                    if (!result.IsOk())
                        return result;
                }
            }
            catch (System.Exception e)
            {
                // Step failures come back as results and do not reach this catch. Only exceptions
                // from the service call or from inside a step are wrapped here.
                throw new DownloadAssemblyException(e.ToString(), e);
            }

            result = ResultFactory.CreateOk();

            return result;
        }
    }
}
