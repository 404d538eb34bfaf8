using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace StandInServer
{
	/// <summary>
	/// One remote service: says which requests are its own and answers them.
	/// </summary>
	public interface IUsluga
	{
		bool Obsluguje(HttpListenerRequest request);

		void Obsluz(HttpListenerContext context);
	}

	public class Serwer
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly IUsluga[] uslugi;

		public Serwer(int port)
		{
			// "+" takes any host, so a request through a proxy for another host still arrives.
			listener.Prefixes.Add("http://+:" + port + "/");
			uslugi = typeof(Serwer).Assembly.GetTypes()
				.Where(t => typeof(IUsluga).IsAssignableFrom(t) && !t.IsAbstract)
				.Select(t => (IUsluga)Activator.CreateInstance(t))
				.ToArray();
		}

		public static string Dane(string nazwa)
		{
			return Path.Combine(Path.GetDirectoryName(typeof(Serwer).Assembly.Location), "dane", nazwa);
		}

		public void Start()
		{
			listener.Start();
			new Thread(Nasluchuj) { IsBackground = true }.Start();
		}

		private void Nasluchuj()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(_ => Obsluz(context));
			}
		}

		private void Obsluz(HttpListenerContext context)
		{
			try
			{
				IUsluga usluga = uslugi.FirstOrDefault(u => u.Obsluguje(context.Request));
				if (usluga == null)
					Odpowiedz(context, 404, "text/plain", "no service at " + context.Request.Url.AbsolutePath);
				else
					lock (usluga)
						usluga.Obsluz(context);
			}
			catch (Exception e)
			{
				// A response that the listener closed already (Mono answers 411 itself) can't take the error.
				try
				{
					Odpowiedz(context, 500, "text/plain", e.ToString());
				}
				catch (Exception)
				{
				}
			}
		}

		public static string Tresc(HttpListenerRequest request)
		{
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				return reader.ReadToEnd();
		}

		public static void Odpowiedz(HttpListenerContext context, int status, string contentType, string tresc)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(tresc);
			context.Response.StatusCode = status;
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	/// <summary>
	/// SOAP 1.1 envelopes: the request's body element and the answers.
	/// </summary>
	public static class Soap
	{
		public const string EnvelopeNs = "http://schemas.xmlsoap.org/soap/envelope/";

		/// <summary>
		/// The first element of the request's Body: the operation and its parameters.
		/// </summary>
		public static XmlElement Operacja(HttpListenerRequest request)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Serwer.Tresc(request));
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("s", EnvelopeNs);
			return (XmlElement)doc.SelectSingleNode("/s:Envelope/s:Body/*", ns);
		}

		/// <summary>
		/// The text of the operation's child element of that local name, or null when it is absent.
		/// </summary>
		public static string Parametr(XmlElement operacja, string nazwa)
		{
			foreach (XmlNode n in operacja.ChildNodes)
				if (n.LocalName == nazwa)
					return n.InnerText;
			return null;
		}

		public static void Odpowiedz(HttpListenerContext context, string body)
		{
			Serwer.Odpowiedz(context, 200, "text/xml; charset=utf-8",
				"<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + EnvelopeNs + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
		}

		public static void Blad(HttpListenerContext context, string faultCode, string faultString)
		{
			Serwer.Odpowiedz(context, 500, "text/xml; charset=utf-8",
				"<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + EnvelopeNs + "\"><soap:Body><soap:Fault><faultcode>" + faultCode
				+ "</faultcode><faultstring>" + Escape(faultString) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>");
		}

		public static string Escape(string text)
		{
			return System.Security.SecurityElement.Escape(text);
		}
	}
}
