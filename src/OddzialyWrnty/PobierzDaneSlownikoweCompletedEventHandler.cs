using Dalnerix.LORDAVEL.Internet.BankiWrnty;
using Dalnerix.LORDAVEL.Internet.KursyWalutNBPWarranty;
using Dalnerix.LORDAVEL.Internet.Wskazniki;
using Dalnerix.LORDAVEL.Internet.pl.isklep24.ssl;
using Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Dalnerix.LORDAVEL.Internet.OddzialyWrnty
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void PobierzDaneSlownikoweCompletedEventHandler(object sender, PobierzDaneSlownikoweCompletedEventArgs e);
}
