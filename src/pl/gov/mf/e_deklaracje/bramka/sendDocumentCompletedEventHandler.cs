using System.CodeDom.Compiler;

namespace Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void sendDocumentCompletedEventHandler(object sender, sendDocumentCompletedEventArgs e);
}
