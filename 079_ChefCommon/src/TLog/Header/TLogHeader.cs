using Chef.Common.TLog.Common;
using Chef.Common.TLog.ProductSale;
using Chef.Common.TLog.Tender;
using Chef.Common.TLog.ValueMeal;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Chef.Common.TLog.Header
{
	/// <summary>
	/// Its values go into TLogHeader.is_overring as ints.
	/// </summary>
	[Flags]
	public enum IsOverring
	{
		// Corresponds to TENDER_MEDIA.IS_OVERRING
		// Order with no void items
		NoVoids = 0,
		// Order where all items are void
		AllItems = 1,
		// Order where only some of the items are void
		PartialItems = 2
	}

	/// <summary>
	/// Its values go into TLogHeader.deleted_items as ints.
	/// </summary>
	[Flags]
	public enum DeletedItems
	{
		// There were no deletes for items prior to sending to kitchen
		NoDeletes = 0,
		// There were one or more deletes prior to sending to kitchen.
		IsDeleted = 1
	}

	/// <summary>
	/// Top-level transaction-log record for one order, holding its tenders, products, value meals
	/// and order-level discounts.
	/// </summary>
	public class TLogHeader
	{
		/// <summary>
		/// A long to match Order.Id. It is still written as a JSON string.
		/// </summary>
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public long sale_id { get; set; }
		/// <summary>
		/// Dates are plain strings, so this type does not fix or check their format.
		/// </summary>
		public string date { get; set; }
		public string transaction_start_datetime { get; set; }
		public string transaction_end_datetime { get; set; }
		public string destination { get; set; }
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public decimal order_sub_total { get; set; }
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public int order_number { get; set; }
		/// <summary>
		/// Holds an IsOverring value as an int.
		/// </summary>
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public int is_overring { get; set; }
		/// <summary>
		/// Holds a DeletedItems value as an int.
		/// </summary>
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public int deleted_items { get; set; }
		public List<TLogSaleTender> tenders { get; set; }
		public List<TLogSaleProduct> products { get; set; }
		public List<TLogValueMeal> valuemeals { get; set; }
		public string terminal_number { get; set; }
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public int loyalty { get; set; }
		public string loyalty_customer_id { get; set; }
		public string refnum { get; set; }
		public List<TLogSaleDiscount> order_discounts { get; set; }
	}
}
