using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace Dalnerix.LORDAVEL.Internet.OddzialyWrnty
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "OddzialyWrntySoap", Namespace = "http://uslugi.example/")]
	public partial class OddzialyWrnty : SoapHttpClientProtocol
	{
		public OddzialyWrnty()
		{
			this.Url = global::Dalnerix.LORDAVEL.Internet.Properties.Settings.Default.TelleNor_OddzialyWrnty_OddzialyWrnty;
		}

		[SoapDocumentMethod("http://uslugi.example/PobierzDaneSlownikowe", RequestNamespace = "http://uslugi.example/", ResponseNamespace = "http://uslugi.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement(DataType = "base64Binary")]
		public byte[] PobierzDaneSlownikowe(string nrKlucza, string adresIP, string parametr1, string parametr2)
		{
			object[] results = this.Invoke("PobierzDaneSlownikowe", new object[] { nrKlucza, adresIP, parametr1, parametr2 });
			return ((byte[])(results[0]));
		}
	}
}
