using System.Net;
using System.Net.Sockets;
using Dalnerix.LORDAVEL.Internet;
using Xunit;

namespace Tests
{
	public class KafkaTests
	{
		private static Kafka Polaczona()
		{
			Kafka kafka = new Kafka();
			// The host is a URL with a trailing slash, and the port is passed separately as a
			// string.
			kafka.Init("http://127.0.0.1/", Srodowisko.Port.ToString());
			return kafka;
		}

		[Fact]
		public void AChangeToAnAddedTopicIsAccepted()
		{
			Kafka kafka = Polaczona();
			Assert.True(kafka.SprawdzPolaczenie());
			// Added as "Stany", sent to the receiver "stany": the broker finds it without case.
			Assert.True(kafka.DodajTopic("Stany"));
			Assert.True(kafka.ZmienStany("Stany", 10, 20, 1, 5.5m, -1.25m));
		}

		[Fact]
		public void AChangeToATopicNeverAddedIsRefused()
		{
			// Only topics added through DodajTopic are accepted.
			Assert.False(Polaczona().ZmienStany("nieznany", 10, 20, 1, 1m, 0m));
		}

		[Fact]
		public void NoConnectionWhenNothingListens()
		{
			// Binding port 0 gets a free port, and stopping the listener leaves nothing on it.
			TcpListener wolny = new TcpListener(IPAddress.Loopback, 0);
			wolny.Start();
			int port = ((IPEndPoint)wolny.LocalEndpoint).Port;
			wolny.Stop();
			Kafka kafka = new Kafka();
			kafka.Init("http://127.0.0.1/", port.ToString());
			Assert.False(kafka.SprawdzPolaczenie());
		}
	}
}
