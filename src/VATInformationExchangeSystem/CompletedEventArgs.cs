using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace Dalnerix.LORDAVEL.Internet.VATInformationExchangeSystem
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class checkVatCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal checkVatCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class checkVatApproxCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal checkVatApproxCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}
}
