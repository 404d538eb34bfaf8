/*
 * One validation step returns a ResultEx and may rewrite the version through ref.
 */
using Dalnerix.LORDAVEL.Internet.WS.Common.Result;
using System.Xml;

namespace Dalnerix.LORDAVEL.Internet.WS.Common.Logic.Download.Validator.Step
{
	public interface IDownloadValidatorStep
	{
		ResultEx Validate(string nameAssembly, XmlNode xmlInfoAssembly, ref string verAssembly);
	}
}
