using System.CodeDom.Compiler;

namespace Dalnerix.LORDAVEL.Internet.KursyWalutNBP
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void PobierzKursyZDniaCompletedEventHandler(object sender, PobierzKursyZDniaCompletedEventArgs e);
}
