using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Dalnerix.LORDAVEL.Internet.VATInformationExchangeSystem
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void checkVatApproxCompletedEventHandler(object sender, checkVatApproxCompletedEventArgs e);
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void checkVatCompletedEventHandler(object sender, checkVatCompletedEventArgs e);
	[GeneratedCode("System.Xml", "4.8.4084.0")]
	[Serializable]
	[XmlType(Namespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types")]
	public enum matchCode
	{
		[XmlEnum("1")]
		Item1,
		[XmlEnum("2")]
		Item2,
		[XmlEnum("3")]
		Item3
	}
}
