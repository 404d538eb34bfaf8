using System.CodeDom.Compiler;

namespace Dalnerix.LORDAVEL.Internet.pl.isklep24.ssl
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void GetInfoCompletedEventHandler(object sender, GetInfoCompletedEventArgs e);
}
