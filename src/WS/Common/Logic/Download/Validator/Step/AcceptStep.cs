/*
 * Accepts the verification reply. If the node has a RESULT child, it returns ok and leaves the
 * version unchanged. If it has a NEW_VER_AVAILABLE child, that child's text replaces verAssembly.
 * If it has neither, it fails with a message that contains the assembly name.
 */
using System.Xml;
using Dalnerix.LORDAVEL.Internet.WS.Common.Result;

namespace Dalnerix.LORDAVEL.Internet.WS.Common.Logic.Download.Validator.Step
{
    class AcceptStep : IDownloadValidatorStep
    {
        public ResultEx Validate(string name, XmlNode node, ref string verAssembly)
        {
            ResultEx result = ResultFactory.CreateOk();

            // A RESULT child is checked first, so it wins even when a new-version node is also
            // present.
            XmlNode nodeRes = node.SelectSingleNode(Localization.Properties.Resources.RESULT );

            if (nodeRes != null)
                return result;

            XmlNode nodeNewVerAssembly = node.SelectSingleNode(Localization.Properties.Resources.NEW_VER_AVAILABLE);

            if (nodeNewVerAssembly == null)
            {
                result = ResultFactory.CreateFail(string.Format(Localization.Properties.Resources.MSG_BRAK_BIBLIOTEKI, name));

                return result;
            }

            // If the node's text is 2.1, for example, the caller's verAssembly becomes 2.1 through
            // the ref chain.
            verAssembly = nodeNewVerAssembly.InnerText;

            return result;
        }
    }
}
