/*
 * Records one payment step: amount with a separate tip, a deletion flag, an offset time, card
 * token and adjustment type.
 */
using System;
using System.Text.Json.Serialization;

namespace Chef.Common.Persistence.Historical
{
	public class OrderPaymentDetail
	{
		public decimal Amount { get; set; }
		public decimal TipAmount { get; set; }
		public bool WasDeleted { get; set; }
		public DateTimeOffset PaymentTime { get; set; }
		public string CardToken { get; set; }
		public string AdjustmentType { get; set; }
	}
}
