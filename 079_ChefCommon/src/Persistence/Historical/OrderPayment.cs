/*
 * Groups payment details under one tender and card holder name; Details starts null.
 */
using System.Collections.Generic;

namespace Chef.Common.Persistence.Historical
{
	public class OrderPayment
	{
		public int TenderId { get; set; }
		public string CardHolderName { get; set; }
		public List<OrderPaymentDetail> Details { get; set; }
	}
}
