using System;
using System.CodeDom.Compiler;
using System.ServiceModel;

namespace Dalnerix.LORDAVEL.Internet.WszystkoPLInformation
{
	[ServiceContract(ConfigurationName = "WszystkoPLInformation.IService")]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	public interface IService
	{
		[OperationContract(Action = "http://tempuri.org/IService/GetNewMessagesNumber", ReplyAction = "http://tempuri.org/IService/GetNewMessagesNumberResponse")]
		int GetNewMessagesNumber(string infoName, DateTime fromDate);

		[OperationContract(Action = "http://tempuri.org/IService/GetNewMessagesNumberEx", ReplyAction = "http://tempuri.org/IService/GetNewMessagesNumberExResponse")]
		int GetNewMessagesNumberEx(string infoName, DateTime fromDate, string keyNumber, Version optimaVersion);

		[OperationContract(Action = "http://tempuri.org/IService/GetNewInfoWszystko", ReplyAction = "http://tempuri.org/IService/GetNewInfoWszystkoResponse")]
		bool GetNewInfoWszystko(int? customerId, string hash, DateTime fromDate);
	}
}
