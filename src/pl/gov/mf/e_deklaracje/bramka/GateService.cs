using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "GateServiceSOAP", Namespace = "http://bramka.uslugi.example/")]
	public partial class GateService : SoapHttpClientProtocol
	{
		public GateService()
		{
			this.Url = global::Dalnerix.LORDAVEL.Internet.Properties.Settings.Default.TelleNor_pl_gov_mf_e_deklaracje_bramka_GateService;
		}

		[SoapDocumentMethod("sendDocument", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
		[return: XmlElement("sendDocumentResponse", Namespace = "http://bramka.uslugi.example/")]
		public sendDocumentResponse sendDocument([XmlElement(Namespace = "http://bramka.uslugi.example/")] sendDocument sendDocument)
		{
			object[] results = this.Invoke("sendDocument", new object[] { sendDocument });
			return ((sendDocumentResponse)(results[0]));
		}

		[SoapDocumentMethod("requestUPO", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
		[return: XmlElement("requestUPOResponse", Namespace = "http://bramka.uslugi.example/")]
		public requestUPOResponse requestUPO([XmlElement(Namespace = "http://bramka.uslugi.example/")] requestUPO requestUPO)
		{
			object[] results = this.Invoke("requestUPO", new object[] { requestUPO });
			return ((requestUPOResponse)(results[0]));
		}
	}

	[GeneratedCode("System.Xml", "4.8.4084.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "http://bramka.uslugi.example/")]
	public partial class sendDocument
	{
		[XmlElement(DataType = "base64Binary")]
		public byte[] document { get; set; }
	}

	[GeneratedCode("System.Xml", "4.8.4084.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "http://bramka.uslugi.example/")]
	public partial class sendDocumentResponse
	{
		public string refId { get; set; }

		public int status { get; set; }

		public string statusOpis { get; set; }
	}

	[GeneratedCode("System.Xml", "4.8.4084.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "http://bramka.uslugi.example/")]
	public partial class requestUPO
	{
		public string refId { get; set; }
	}

	[GeneratedCode("System.Xml", "4.8.4084.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "http://bramka.uslugi.example/")]
	public partial class requestUPOResponse
	{
		public string upo { get; set; }

		public int status { get; set; }

		public string statusOpis { get; set; }
	}
}
