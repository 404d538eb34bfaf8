using System.CodeDom.Compiler;

namespace Dalnerix.LORDAVEL.Internet.Wskazniki
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void PobierzWskaznikiKsiegowoPlacoweCompletedEventHandler(object sender, PobierzWskaznikiKsiegowoPlacoweCompletedEventArgs e);
}
