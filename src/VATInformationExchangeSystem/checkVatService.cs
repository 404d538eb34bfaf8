using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Dalnerix.LORDAVEL.Internet.VATInformationExchangeSystem
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "checkVatBinding", Namespace = "urn:ec.europa.eu:taxud:vies:services:checkVat")]
	public partial class checkVatService : SoapHttpClientProtocol
	{
		public checkVatService()
		{
			this.Url = global::Dalnerix.LORDAVEL.Internet.Properties.Settings.Default.TelleNor_VATInformationExchangeSystem_checkVatService;
		}

		[SoapDocumentMethod("", RequestNamespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types", ResponseNamespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement("requestDate", DataType = "date")]
		public DateTime checkVat(ref string countryCode, ref string vatNumber, out bool valid, out string name, out string address)
		{
			object[] results = this.Invoke("checkVat", new object[] { countryCode, vatNumber });
			countryCode = ((string)(results[1]));
			vatNumber = ((string)(results[2]));
			valid = ((bool)(results[3]));
			name = ((string)(results[4]));
			address = ((string)(results[5]));
			return ((DateTime)(results[0]));
		}

		[SoapDocumentMethod("", RequestNamespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types", ResponseNamespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlElement("requestDate", DataType = "date")]
		public DateTime checkVatApprox(ref string countryCode, ref string vatNumber, ref string traderName, ref string traderCompanyType, ref string traderStreet, ref string traderPostcode, ref string traderCity, string requesterCountryCode, string requesterVatNumber, out bool valid, out string traderAddress, out matchCode traderNameMatch, [XmlIgnore] out bool traderNameMatchSpecified, out matchCode traderCompanyTypeMatch, [XmlIgnore] out bool traderCompanyTypeMatchSpecified, out matchCode traderStreetMatch, [XmlIgnore] out bool traderStreetMatchSpecified, out matchCode traderPostcodeMatch, [XmlIgnore] out bool traderPostcodeMatchSpecified, out matchCode traderCityMatch, [XmlIgnore] out bool traderCityMatchSpecified, out string requestIdentifier)
		{
			object[] results = this.Invoke("checkVatApprox", new object[] { countryCode, vatNumber, traderName, traderCompanyType, traderStreet, traderPostcode, traderCity, requesterCountryCode, requesterVatNumber });
			countryCode = ((string)(results[1]));
			vatNumber = ((string)(results[2]));
			traderName = ((string)(results[3]));
			traderCompanyType = ((string)(results[4]));
			traderStreet = ((string)(results[5]));
			traderPostcode = ((string)(results[6]));
			traderCity = ((string)(results[7]));
			valid = ((bool)(results[8]));
			traderAddress = ((string)(results[9]));
			traderNameMatch = ((matchCode)(results[10]));
			traderNameMatchSpecified = ((bool)(results[11]));
			traderCompanyTypeMatch = ((matchCode)(results[12]));
			traderCompanyTypeMatchSpecified = ((bool)(results[13]));
			traderStreetMatch = ((matchCode)(results[14]));
			traderStreetMatchSpecified = ((bool)(results[15]));
			traderPostcodeMatch = ((matchCode)(results[16]));
			traderPostcodeMatchSpecified = ((bool)(results[17]));
			traderCityMatch = ((matchCode)(results[18]));
			traderCityMatchSpecified = ((bool)(results[19]));
			requestIdentifier = ((string)(results[20]));
			return ((DateTime)(results[0]));
		}
	}
}
