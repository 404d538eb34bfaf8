using System;
using Dalnerix.LORDAVEL.Internet;

namespace Example
{
	public static class EDeclarations
	{
		[Command("validate")]
		public static int Validate(string[] args)
		{
			Console.WriteLine(new eDeklaracje().XMLValidate(args[0]));
			return 0;
		}
	}
}
