// Stand-in for the message broker's REST service that Kafka calls: topics, each keeping a queue
// of the stock-level changes sent to it (Web.Api.Contract's ChangeStockLevelRequest, read from
// the JSON body), and the broker's status. Every call carries the Authorization query parameter.
using System;
using System.Collections.Generic;
using System.Net;
using System.Web.Script.Serialization;
using Web.Api.Contract;

namespace StandInServer
{
	public class Broker : IUsluga
	{
		// Topic names compare without case: Kafka lowercases the receiver of a change.
		private readonly Dictionary<string, List<ChangeStockLevelRequest>> topiki =
			new Dictionary<string, List<ChangeStockLevelRequest>>(StringComparer.OrdinalIgnoreCase);

		public bool Obsluguje(HttpListenerRequest request)
		{
			string sciezka = request.Url.AbsolutePath;
			return request.HttpMethod == "POST" && (sciezka.StartsWith("/Topics/", StringComparison.OrdinalIgnoreCase)
				|| sciezka.Equals("/LotLevelChanges", StringComparison.OrdinalIgnoreCase)
				|| sciezka.Equals("/messagebrokerstatus", StringComparison.OrdinalIgnoreCase));
		}

		public void Obsluz(HttpListenerContext context)
		{
			string sciezka = context.Request.Url.AbsolutePath;
			if (string.IsNullOrEmpty(context.Request.QueryString["Authorization"]))
				Serwer.Odpowiedz(context, 401, "text/plain", "the Authorization query parameter is missing");
			else if (sciezka.StartsWith("/Topics/", StringComparison.OrdinalIgnoreCase))
				DodajTopic(context, Uri.UnescapeDataString(sciezka.Substring("/Topics/".Length)));
			else if (sciezka.Equals("/LotLevelChanges", StringComparison.OrdinalIgnoreCase))
				ZmienStany(context);
			else
				Serwer.Odpowiedz(context, 200, "application/json", "{\"Topics\":" + topiki.Count + "}");
		}

		private void DodajTopic(HttpListenerContext context, string topic)
		{
			bool nowy = !topiki.ContainsKey(topic);
			if (nowy)
				topiki.Add(topic, new List<ChangeStockLevelRequest>());
			Serwer.Odpowiedz(context, nowy ? 201 : 200, "application/json", new JavaScriptSerializer().Serialize(new { Topic = topic }));
		}

		private void ZmienStany(HttpListenerContext context)
		{
			ChangeStockLevelRequest zmiana;
			try
			{
				zmiana = new JavaScriptSerializer().Deserialize<ChangeStockLevelRequest>(Serwer.Tresc(context.Request));
			}
			catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException || e is OverflowException)
			{
				Serwer.Odpowiedz(context, 400, "text/plain", e.Message);
				return;
			}
			if (zmiana?.ReceiverId == null)
				Serwer.Odpowiedz(context, 400, "text/plain", "the body names no ReceiverId");
			else if (!topiki.TryGetValue(zmiana.ReceiverId, out List<ChangeStockLevelRequest> kolejka))
				Serwer.Odpowiedz(context, 404, "text/plain", "no topic " + zmiana.ReceiverId);
			else
			{
				// The broker, not the sender, gives the change its place in the topic's queue.
				zmiana.Offset = kolejka.Count;
				kolejka.Add(zmiana);
				Serwer.Odpowiedz(context, 200, "application/json",
					new JavaScriptSerializer().Serialize(new { zmiana.MessageId, zmiana.Offset }));
			}
		}
	}
}
