using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;

namespace Dalnerix.LORDAVEL.Internet.KursyWalutNBP
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "KursyWalutNBPExSoap", Namespace = "http://uslugi.example/")]
	public partial class KursyWalutNBPEx : SoapHttpClientProtocol
	{
		public KursyWalutNBPEx()
		{
			this.Url = global::Dalnerix.LORDAVEL.Internet.Properties.Settings.Default.TelleNor_KursyWalutNBP_KursyWalutNBPEx;
		}

		[SoapDocumentMethod("http://uslugi.example/PobierzKursyZDnia", RequestNamespace = "http://uslugi.example/", ResponseNamespace = "http://uslugi.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public XmlNode PobierzKursyZDnia(string tableCode, DateTime day)
		{
			object[] results = this.Invoke("PobierzKursyZDnia", new object[] { tableCode, day });
			return ((XmlNode)(results[0]));
		}
	}
}
