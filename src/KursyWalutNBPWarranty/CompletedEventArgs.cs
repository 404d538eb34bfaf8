using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace Dalnerix.LORDAVEL.Internet.KursyWalutNBPWarranty
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class PobierzKursyZDniaCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal PobierzKursyZDniaCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}
}
