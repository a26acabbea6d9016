/*
 * Data contract for an order in a snapshot. It holds only properties and does no validation. Each
 * child list is null until it is set, and the nullable times and ids are optional.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// An order as sent in an in-store data snapshot.
	/// </summary>
	public class Order
	{
		/// <summary>
		/// The id is a long, unlike the int ids of the employees and the section.
		/// </summary>
		public long Id { get; set; }
		public List<OrderBump> Bumps { get; set; }
		public DateTimeOffset? CloseTime { get; set; }
		public int? ClosedByEmployeeId { get; set; }
		public Guid? CustomerId { get; set; }
		public List<OrderDeposit> Deposits { get; set; }
		public List<OrderDiscount> Discounts { get; set; }
		public List<OrderDonation> Donations { get; set; }
		public DateTimeOffset? FirstSendTime { get; set; }
		public List<OrderItem> Items { get; set; }
		public DateTimeOffset? LastSendTime { get; set; }
		/// <summary>
		/// ModifiedTime and OpenTime are non-nullable, so they always carry a value.
		/// </summary>
		public DateTimeOffset ModifiedTime { get; set; }
		public DateTimeOffset OpenTime { get; set; }
		public int OwnerEmployeeId { get; set; }
		public List<OrderPayment> Payments { get; set; }
		public List<OrderPromotion> Promotions { get; set; }
		public int? RefundReasonId { get; set; }
		public int? SectionId { get; set; }
		public List<OrderSurcharge> Surcharges { get; set; }
	}
}
