/*
 * Shapes one product line for TLog JSON, carrying ids, name, count, amount, price, a la carte
 * price, a mode, and nested qualifier and discount lists. Neither list is initialised, so each is
 * null until assigned.
 */
using Chef.Common.TLog.Common;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Chef.Common.TLog.ProductSale
{
	public class TLogSaleProduct
	{
		public string product_id { get; set; }
		public string third_party_id { get; set; }
		public string product_name { get; set; }
		/// <summary>
		/// Written as a string, so a count of 2 appears as "2".
		/// </summary>
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public int count { get; set; }
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public decimal amount { get; set; }
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public decimal price { get; set; }
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public decimal a_la_carte_price { get; set; }
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public int mode { get; set; }
		public IList<TLogSaleQualifier> product_qualifiers { get; set; }
		public IList<TLogSaleDiscount> product_discounts { get; set; } 
	}
}
