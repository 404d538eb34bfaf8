using System.CodeDom.Compiler;

namespace Dalnerix.LORDAVEL.Internet.UslugiWrnty
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void PobierzBibliotekeUslugiCompletedEventHandler(object sender, PobierzBibliotekeUslugiCompletedEventArgs e);
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void WeryfikujBibliotekeUslugiCompletedEventHandler(object sender, WeryfikujBibliotekeUslugiCompletedEventArgs e);
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void WeryfikujBibliotekeUslugiXLCompletedEventHandler(object sender, WeryfikujBibliotekeUslugiXLCompletedEventArgs e);
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void WeryfikujGwarancjeCompletedEventHandler(object sender, WeryfikujGwarancjeCompletedEventArgs e);
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void WeryfikujNipCompletedEventHandler(object sender, WeryfikujNipCompletedEventArgs e);
}
