// Stand-in server for the remote services that the library calls. It listens on every interface,
// for any host name (prefix http://+:PORT/), port 8800 unless given another, and answers by
// request path, whether a request comes straight or through http_proxy. Each service is a class
// implementing IUsluga; its data are plain files in dane/ beside the program.
using System;
using System.Threading;

namespace StandInServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8800;
			new Serwer(port).Start();
			Console.WriteLine("Stand-in server on http://127.0.0.1:{0}/", port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
