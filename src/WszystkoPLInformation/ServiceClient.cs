using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Dalnerix.LORDAVEL.Internet.WszystkoPLInformation
{
	[DebuggerStepThrough]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	public partial class ServiceClient : ClientBase<IService>, IService
	{
		public ServiceClient(Binding binding, EndpointAddress remoteAddress)
			: base(binding, remoteAddress)
		{
		}

		public int GetNewMessagesNumber(string infoName, DateTime fromDate)
		{
			return base.Channel.GetNewMessagesNumber(infoName, fromDate);
		}

		public int GetNewMessagesNumberEx(string infoName, DateTime fromDate, string keyNumber, Version optimaVersion)
		{
			return base.Channel.GetNewMessagesNumberEx(infoName, fromDate, keyNumber, optimaVersion);
		}

		public bool GetNewInfoWszystko(int? customerId, string hash, DateTime fromDate)
		{
			return base.Channel.GetNewInfoWszystko(customerId, hash, fromDate);
		}
	}
}
