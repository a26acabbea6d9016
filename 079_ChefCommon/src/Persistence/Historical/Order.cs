/*
 * Describes one historical order: business date, created, close and first-send times, totals, tax,
 * number, source and terminal, with lists of items, payments, discounts, surcharges and name/value
 * data. No list is initialised, so each stays null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Chef.Common.Persistence.Historical
{
	public class Order
	{
		public long Id { get; set; }
		/// <summary>
		/// A plain DateTime with no offset, unlike the three DateTimeOffset times below.
		/// </summary>
		public DateTime BusinessDate { get; set; }
		public DateTimeOffset CreatedTime { get; set; }
		public DateTimeOffset CloseTime { get; set; }
		public DateTimeOffset FirstSendTime { get; set; }
		public int DestinationId { get; set; }
		public decimal Balance { get; set; }
		public decimal SubTotal { get; set; }
		public int Number { get; set; }
		public List<OrderItem> Items { get; set; }
		public bool IsRefund { get; set; }
		public List<OrderPayment> Payments { get; set; }
		public bool IsTaxExempt { get; set; }
		public decimal Tax { get; set; }
		public string Source { get; set; }
		public List<OrderDiscount> Discounts { get; set; }
		public List<OrderSurcharge> Surcharges { get; set; }
		public int TerminalId { get; set; }
		public IList<NameValuePair> AdditionalData { get; set; }
	}
}
