using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace Dalnerix.LORDAVEL.Internet.UslugiWrnty
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class PobierzBibliotekeUslugiCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal PobierzBibliotekeUslugiCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class WeryfikujBibliotekeUslugiCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal WeryfikujBibliotekeUslugiCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class WeryfikujBibliotekeUslugiXLCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal WeryfikujBibliotekeUslugiXLCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class WeryfikujGwarancjeCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal WeryfikujGwarancjeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class WeryfikujNipCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal WeryfikujNipCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}
}
