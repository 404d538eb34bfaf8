using Dalnerix.LORDAVEL.Internet.BankiWrnty;
using Dalnerix.LORDAVEL.Internet.KursyWalutNBP;
using Dalnerix.LORDAVEL.Internet.KursyWalutNBPWarranty;
using Dalnerix.LORDAVEL.Internet.OddzialyWrnty;
using Dalnerix.LORDAVEL.Internet.UslugiWrnty;
using Dalnerix.LORDAVEL.Internet.VATInformationExchangeSystem;
using Dalnerix.LORDAVEL.Internet.WS.Common.Logic.Download.Validator.Step;
using Dalnerix.LORDAVEL.Internet.WS.Common.Result;
using Dalnerix.LORDAVEL.Internet.Wskazniki;
using Dalnerix.LORDAVEL.Internet.WszystkoPLInformation;
using Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka;
using Dalnerix.LORDAVEL.Internet.pl.isklep24.ssl;
using System.CodeDom.Compiler;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.ServiceModel;
using System.Web.Services;
using System.Xml.Serialization;

namespace Dalnerix.LORDAVEL.Internet
{
	/// <summary>
	/// Contract for importing the bank list; the class implementing it is not shown here, so only
	/// the shape is fixed.
	/// </summary>
	public interface IImportBankowKir
	{
		string NrKlucza { get; set; }

		string TempPath { get; }

		/// <summary>
		/// Returns true on success; NrKlucza is set before calling.
		/// </summary>
		bool ImportujBanki();
	}
}
