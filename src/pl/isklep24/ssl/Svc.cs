using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Dalnerix.LORDAVEL.Internet.pl.isklep24.ssl
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "SvcSoap", Namespace = "http://uslugi.example/sms/")]
	public partial class Svc : SoapHttpClientProtocol
	{
		public Svc()
		{
			this.Url = global::Dalnerix.LORDAVEL.Internet.Properties.Settings.Default.TelleNor_pl_isklep24_ssl_Svc;
		}

		[SoapDocumentMethod("http://uslugi.example/sms/GetReports", RequestNamespace = "http://uslugi.example/sms/", ResponseNamespace = "http://uslugi.example/sms/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataTable GetReports()
		{
			object[] results = this.Invoke("GetReports", new object[0]);
			return ((DataTable)(results[0]));
		}

		[SoapDocumentMethod("http://uslugi.example/sms/Login", RequestNamespace = "http://uslugi.example/sms/", ResponseNamespace = "http://uslugi.example/sms/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public bool Login(string customerNumber, string pin, int senderId)
		{
			object[] results = this.Invoke("Login", new object[] { customerNumber, pin, senderId });
			return ((bool)(results[0]));
		}

		[SoapDocumentMethod("http://uslugi.example/sms/LoginHash", RequestNamespace = "http://uslugi.example/sms/", ResponseNamespace = "http://uslugi.example/sms/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public bool LoginHash(string hash, int senderId)
		{
			object[] results = this.Invoke("LoginHash", new object[] { hash, senderId });
			return ((bool)(results[0]));
		}

		[SoapDocumentMethod("http://uslugi.example/sms/GetInfo", RequestNamespace = "http://uslugi.example/sms/", ResponseNamespace = "http://uslugi.example/sms/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public CustomerInfo GetInfo()
		{
			object[] results = this.Invoke("GetInfo", new object[0]);
			return ((CustomerInfo)(results[0]));
		}

		[SoapDocumentMethod("http://uslugi.example/sms/SetName", RequestNamespace = "http://uslugi.example/sms/", ResponseNamespace = "http://uslugi.example/sms/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int SetName(string name)
		{
			object[] results = this.Invoke("SetName", new object[] { name });
			return ((int)(results[0]));
		}

		[SoapDocumentMethod("http://uslugi.example/sms/AddOrder", RequestNamespace = "http://uslugi.example/sms/", ResponseNamespace = "http://uslugi.example/sms/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int AddOrder(int quantity, decimal totalCost, string email)
		{
			object[] results = this.Invoke("AddOrder", new object[] { quantity, totalCost, email });
			return ((int)(results[0]));
		}

		[SoapDocumentMethod("http://uslugi.example/sms/GetPacketCost", RequestNamespace = "http://uslugi.example/sms/", ResponseNamespace = "http://uslugi.example/sms/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public decimal GetPacketCost()
		{
			object[] results = this.Invoke("GetPacketCost", new object[0]);
			return ((decimal)(results[0]));
		}

		[SoapDocumentMethod("http://uslugi.example/sms/GetPaymentServiceId", RequestNamespace = "http://uslugi.example/sms/", ResponseNamespace = "http://uslugi.example/sms/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string[] GetPaymentServiceId()
		{
			object[] results = this.Invoke("GetPaymentServiceId", new object[0]);
			return ((string[])(results[0]));
		}

		[SoapDocumentMethod("http://uslugi.example/sms/GetSenders", RequestNamespace = "http://uslugi.example/sms/", ResponseNamespace = "http://uslugi.example/sms/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public Sender[] GetSenders()
		{
			object[] results = this.Invoke("GetSenders", new object[0]);
			return ((Sender[])(results[0]));
		}

		[SoapDocumentMethod("http://uslugi.example/sms/AddMessages", RequestNamespace = "http://uslugi.example/sms/", ResponseNamespace = "http://uslugi.example/sms/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public SmsMessage[] AddMessages(string customerNumber, string pin, int senderId, SmsMessage[] messages, out int limit)
		{
			object[] results = this.Invoke("AddMessages", new object[] { customerNumber, pin, senderId, messages });
			limit = ((int)(results[1]));
			return ((SmsMessage[])(results[0]));
		}
	}

	[GeneratedCode("System.Xml", "4.8.4084.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://uslugi.example/sms/")]
	public partial class SmsMessage
	{
		public int LocalId { get; set; }

		public string Phone { get; set; }

		public string Text { get; set; }
	}

	[GeneratedCode("System.Xml", "4.8.4084.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://uslugi.example/sms/")]
	public partial class Sender
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public bool Authorized { get; set; }
	}

	[GeneratedCode("System.Xml", "4.8.4084.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://uslugi.example/sms/")]
	public partial class CustomerInfo
	{
		public int Limit { get; set; }

		public string Name { get; set; }

		public bool Auth { get; set; }

		public DateTime SenderNameChangeDate { get; set; }
	}
}
