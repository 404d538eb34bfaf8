using System.CodeDom.Compiler;
using System.Runtime.Remoting.Messaging;
using System.Web.Services;

namespace Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void requestUPOCompletedEventHandler(object sender, requestUPOCompletedEventArgs e);
}
