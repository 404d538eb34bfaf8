/*
 * Lets COM callers reach a REST message-broker service through RestSharp. Init must run first: it
 * stores the base URL and the authorization key, and until then both are empty strings.
 * DodajTopic, ZmienStany and SprawdzPolaczenie each build a fresh RestClient from that URL and
 * send one POST with the key as the Authorization query-string parameter. Each reports only
 * whether the response counted as successful.
 */
using RestSharp;
using System;
using System.Runtime.InteropServices;
using Web.Api.Contract;

namespace Dalnerix.LORDAVEL.Internet
{
    [ProgIdAttribute("CALREBEX.KAFKA")]
    [GuidAttribute("553A985D-32B9-4214-B06C-9EAA3D135D00")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Kafka : IXLKAFKA
    {
        public string uslugaKolejiHost;
        public string messageBrokerAuth;

        public Kafka()
        {
            uslugaKolejiHost = string.Empty;
            messageBrokerAuth = string.Empty;
        }

        public bool Init(string uslugaKolejiHost, string uslugaKolejiPort)
        {
            if (uslugaKolejiHost.Contains("127.0.0.1") && uslugaKolejiHost.Contains(uslugaKolejiPort))
            {
                this.uslugaKolejiHost = uslugaKolejiHost;
            }
            else
            {
                this.uslugaKolejiHost = uslugaKolejiHost.Replace("127.0.0.1", "127.0.0.1:" + uslugaKolejiPort);
            }
            // The broker key is a setting, so the host's configuration file can give its own.
            messageBrokerAuth = Properties.Settings.Default.MessageBrokerAuth;
            // Init always returns true, because nothing here contacts the service.
            return true;
        }

        public bool DodajTopic(string topic)
        {
            RestClient client = new RestClient(uslugaKolejiHost);
            RestRequest request = new RestRequest($@"Topics/{topic}", Method.POST);
            request.AddParameter(new Parameter(@"Authorization", messageBrokerAuth, ParameterType.QueryString));
            // IsSuccessful is false for a non-success status and for a transport failure alike.
            // There is no catch here, so an exception thrown while building or sending the request
            // reaches the caller.
            IRestResponse response = client.Execute(request);

            return response.IsSuccessful;
        }

        public bool ZmienStany(string topic, int TwrNumer, int TpaId, int MagId, decimal IloscZmiana, decimal iloscZmiana_Rezerwacja)
        {
            bool response = false;

            try
            {
                RestClient client = new RestClient(uslugaKolejiHost);

                ChangeStockLevelRequest change = new ChangeStockLevelRequest();
                // Every call creates new GUIDs, so repeating a call sends a separate change rather
                // than a retry.
                change.ConversationId = Guid.NewGuid();
                change.MessageId = Guid.NewGuid();
                change.Offset = 0;
                // A null topic throws here, and the catch turns that into false.
                change.ReceiverId = topic.ToLower();
                change.StockLevelChangeEntity = new StockLevelChangeEntity();
                change.StockLevelChangeEntity.QuantitativeReservationChanges = new System.Collections.Generic.LinkedList<QuantitativeReservationChangeEntity>();
                change.StockLevelChangeEntity.AllowShortages = false;
                change.StockLevelChangeEntity.DocumentGUID = Guid.NewGuid();
                change.StockLevelChangeEntity.GUID = Guid.NewGuid();
                change.StockLevelChangeEntity.IsUndo = false;
                change.StockLevelChangeEntity.OperationDate = DateTimeOffset.Now;
                change.StockLevelChangeEntity.LotStockLevelChanges = new System.Collections.Generic.LinkedList<LotStockLevelChangeEntity>();

                LotStockLevelChangeEntity Lot = new LotStockLevelChangeEntity();
                Lot.LotId = TpaId;
                Lot.ProductId = TwrNumer;
                Lot.WarehouseId = MagId;
                Lot.QuantityChange = IloscZmiana;
                Lot.ReservationChange = iloscZmiana_Rezerwacja;
                ((System.Collections.Generic.LinkedList<LotStockLevelChangeEntity>)change.StockLevelChangeEntity.LotStockLevelChanges).AddLast(Lot);

                QuantitativeReservationChangeEntity Quantitative = new QuantitativeReservationChangeEntity();
                Quantitative.ProductId = 1;
                Quantitative.ReservationChange = decimal.Zero;
                Quantitative.WarehouseId = 1;
                ((System.Collections.Generic.LinkedList<QuantitativeReservationChangeEntity>)change.StockLevelChangeEntity.QuantitativeReservationChanges).AddLast(Quantitative);

                RestRequest request = new RestRequest(@"LotLevelChanges", Method.POST);
                request.RequestFormat = DataFormat.Json;
                // AddBody serializes change as JSON because RequestFormat is set before it.
                request.AddBody(change);
                request.AddParameter(new Parameter(@"Authorization", messageBrokerAuth, ParameterType.QueryString));
                // Any exception from building or sending returns false, the same value as a
                // rejected request.
                response = client.Execute(request).IsSuccessful;
            }
            catch (Exception)
            {
                response = false;
            }

            return response;
        }

        public bool SprawdzPolaczenie()
        {
            bool response;
            try
            {
                RestClient client = new RestClient(uslugaKolejiHost);

                // Only whether the status endpoint answered successfully is reported, and the
                // response body is ignored.
                RestRequest request = new RestRequest(@"messagebrokerstatus", Method.POST);
                request.AddParameter(new Parameter(@"Authorization", messageBrokerAuth, ParameterType.QueryString));
                response = client.Execute(request).IsSuccessful;
            }
            catch (Exception)
            {
                response = false;
            }

            return response;
        }
    }
}
