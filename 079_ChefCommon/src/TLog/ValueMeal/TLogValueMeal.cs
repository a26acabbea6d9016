/*
 * Shapes one value meal for TLog JSON: its ids, name, count, amount, savings and mode, with nested
 * product lines and discounts that reuse the product and discount entry types.
 */
using Chef.Common.TLog.Common;
using Chef.Common.TLog.ProductSale;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Chef.Common.TLog.ValueMeal
{
	public class TLogValueMeal
	{
		public string valuemeal_id { get; set; } // PLU
		public string third_party_id { get; set; } // VALUE MEAL PLU ID
		public string valuemeal_name { get; set; }
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public int count { get; set; }  // QUANTITY
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public decimal amount { get; set; } // VALUE MEAL AMOUNT
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public decimal savings { get; set; } // VALUE MEAL DISCOUNT
		[JsonNumberHandling(JsonNumberHandling.WriteAsString)]
		public int mode { get; set; } // 0/1/2 predefined values
		/// <summary>
		/// valuemeal_products is a List while valuemeal_discounts is an IList; neither is
		/// initialised, so both start null.
		/// </summary>
		public List<TLogSaleProduct> valuemeal_products { get; set; }
		public IList<TLogSaleDiscount> valuemeal_discounts { get; set; }
	}
}
