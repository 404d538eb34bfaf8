/*
 * Rejects a missing reply with RESULT_DOWNLOAD_EXCEPTION. It also rejects a reply that contains a
 * MSG_USER_MESSAGE child, with a message that includes the assembly name. Any other reply passes.
 * This step never changes verAssembly.
 */
using System.Xml;
using Dalnerix.LORDAVEL.Internet.WS.Common.Result;

namespace Dalnerix.LORDAVEL.Internet.WS.Common.Logic.Download.Validator.Step
{
    class BusinessLogicNotAvailableStep: IDownloadValidatorStep
    {
        public ResultEx Validate(string name, XmlNode node, ref string verAssembly)
        {
            // Every path below replaces this null, so the method never returns null.
            ResultEx result = null;

            if (node == null)
            {
                result = ResultFactory.CreateFail(Localization.Properties.Resources.RESULT_DOWNLOAD_EXCEPTION);

                return result;
            }

            XmlNode nodeRes = node.SelectSingleNode(Localization.Properties.Resources.MSG_USER_MESSAGE);

            // Only the absence of the user-message node counts as passing. The node's content is
            // never read.
            if (nodeRes == null)
            {
                result = ResultFactory.CreateOk();

                return result;
            }

            result = ResultFactory.CreateFail(string.Format(Localization.Properties.Resources.MSG_NO_NECESSARY_IMPLEMENTED_BUSINESS_LOGIC, name));

            return result;
        }
    }
}
