using Dalnerix.LORDAVEL.Internet.BankiWrnty;
using Dalnerix.LORDAVEL.Internet.KursyWalutNBP;
using Dalnerix.LORDAVEL.Internet.KursyWalutNBPWarranty;
using Dalnerix.LORDAVEL.Internet.OddzialyWrnty;
using Dalnerix.LORDAVEL.Internet.VATInformationExchangeSystem;
using System.CodeDom.Compiler;
using System.Data.SqlTypes;
using System.IO.Compression;
using System.Xml.Serialization;

namespace Dalnerix.LORDAVEL.Internet.Wskazniki
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void PobierzWskaznikiKsiegowoPlacoweCompletedEventHandler(object sender, PobierzWskaznikiKsiegowoPlacoweCompletedEventArgs e);
}
