using System.CodeDom.Compiler;

namespace Dalnerix.LORDAVEL.Internet.OddzialyWrnty
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void PobierzDaneSlownikoweCompletedEventHandler(object sender, PobierzDaneSlownikoweCompletedEventArgs e);
}
