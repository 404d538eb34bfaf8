using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace Dalnerix.LORDAVEL.Internet.UslugiWrnty
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "UslugiWrntySoap", Namespace = "http://uslugi.example/")]
	public partial class UslugiWrnty : SoapHttpClientProtocol
	{
		public UslugiWrnty()
		{
			this.Url = global::Dalnerix.LORDAVEL.Internet.Properties.Settings.Default.TelleNor_UslugiWrnty_UslugiWrnty;
		}

		[SoapDocumentMethod("http://uslugi.example/PobierzBibliotekeUslugi", RequestNamespace = "http://uslugi.example/", ResponseNamespace = "http://uslugi.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement(DataType = "base64Binary")]
		public byte[] PobierzBibliotekeUslugi(string hashKlucza, string adresIP, string parametr1, string parametr2, string wersja, string nazwa)
		{
			object[] results = this.Invoke("PobierzBibliotekeUslugi", new object[] { hashKlucza, adresIP, parametr1, parametr2, wersja, nazwa });
			return ((byte[])(results[0]));
		}

		[SoapDocumentMethod("http://uslugi.example/WeryfikujBibliotekeUslugiXL", RequestNamespace = "http://uslugi.example/", ResponseNamespace = "http://uslugi.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public XmlNode WeryfikujBibliotekeUslugiXL(string hashKlucza, string adresIP, string parametr1, string parametr2, string wersja, string wersjaXL, string nazwa)
		{
			object[] results = this.Invoke("WeryfikujBibliotekeUslugiXL", new object[] { hashKlucza, adresIP, parametr1, parametr2, wersja, wersjaXL, nazwa });
			return ((XmlNode)(results[0]));
		}
	}
}
