/*
 * Puts tender, amount and card fields side by side in one flat record, with no nested detail list.
 */
using System;

namespace Chef.Common.Mapping
{
	public class FlattenedOrderPayment
	{
		// OrderPayment
		public int TenderId { get; set; }
		public decimal Amount { get; set; }
		public string CardHolderName { get; set; }

		// OrderPaymentDetail
		public string CardToken { get; set; }
		public string AdjustmentType { get; set; }
		public bool WasDeleted { get; set; }
		public DateTimeOffset PaymentTime { get; set; }
	}
}
