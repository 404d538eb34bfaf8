// Stand-in for the Web.Api.Contract library: the request types that Kafka.ZmienStany fills,
// serialized by RestSharp as JSON.
using System;
using System.Collections.Generic;

namespace Web.Api.Contract
{
	public class ChangeStockLevelRequest
	{
		public Guid ConversationId { get; set; }

		public Guid MessageId { get; set; }

		public long Offset { get; set; }

		public string ReceiverId { get; set; }

		public StockLevelChangeEntity StockLevelChangeEntity { get; set; }
	}

	public class StockLevelChangeEntity
	{
		public Guid GUID { get; set; }

		public Guid DocumentGUID { get; set; }

		public bool AllowShortages { get; set; }

		public bool IsUndo { get; set; }

		public DateTimeOffset OperationDate { get; set; }

		public ICollection<LotStockLevelChangeEntity> LotStockLevelChanges { get; set; }

		public ICollection<QuantitativeReservationChangeEntity> QuantitativeReservationChanges { get; set; }
	}

	public class LotStockLevelChangeEntity
	{
		public int LotId { get; set; }

		public int ProductId { get; set; }

		public int WarehouseId { get; set; }

		public decimal QuantityChange { get; set; }

		public decimal ReservationChange { get; set; }
	}

	public class QuantitativeReservationChangeEntity
	{
		public int ProductId { get; set; }

		public int WarehouseId { get; set; }

		public decimal ReservationChange { get; set; }
	}
}
