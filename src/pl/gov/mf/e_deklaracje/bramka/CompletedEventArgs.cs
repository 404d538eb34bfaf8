using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace Dalnerix.LORDAVEL.Internet.pl.gov.mf.e_deklaracje.bramka
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class sendDocumentCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal sendDocumentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class requestUPOCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal requestUPOCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}
}
