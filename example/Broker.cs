using System;
using System.Globalization;
using Dalnerix.LORDAVEL.Internet;

namespace Example
{
	public static class MessageBroker
	{
		// broker HOST PORT TOPIC PRODUCT LOT WAREHOUSE QUANTITY RESERVATION
		[Command("broker")]
		public static int Broker(string[] args)
		{
			// broker HOST PORT: the port goes to Init as text. Each later step runs whatever the
			// earlier one printed.
			Kafka kafka = new Kafka();
			Console.WriteLine("Init: " + kafka.Init(args[0], args[1]));
			Console.WriteLine("SprawdzPolaczenie: " + kafka.SprawdzPolaczenie());
			Console.WriteLine("DodajTopic: " + kafka.DodajTopic(args[2]));
			// QUANTITY and RESERVATION use the invariant culture, so '.' is the decimal point
			// whatever the machine's locale. The three ids use the current culture.
			Console.WriteLine("ZmienStany: " + kafka.ZmienStany(args[2], int.Parse(args[3]), int.Parse(args[4]), int.Parse(args[5]),
				decimal.Parse(args[6], CultureInfo.InvariantCulture), decimal.Parse(args[7], CultureInfo.InvariantCulture)));
			return 0;
		}
	}
}
