/*
 * Data contract for a till with its cash figures and audit entries. It has no behavior, and all
 * money values are decimals.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A till and its paid-in and paid-out entries.
	/// </summary>
	public class Till
	{
		/// <summary>
		/// Number is the till's only identifier field.
		/// </summary>
		public int Number { get; set; }
		public DateTimeOffset AssignedTime { get; set; }
		public int? CashDrawerId { get; set; }
		public int? CashTenderId { get; set; }
		public int? CheckoutRequestedByEmployeeId { get; set; }
		public DateTimeOffset? CheckoutTime { get; set; }
		public decimal DeclaredCash { get; set; }
		public bool IsCheckedOut { get; set; }
		public bool IsPublic { get; set; }
		public bool IsVirtual { get; set; }
		public int NoSaleCount { get; set; }
		public decimal OverShort { get; set; }
		public int? OwnerEmployeeId { get; set; }
		public decimal StartingBank { get; set; }
		public List<TillTransactionAudit> TransactionAudits { get; set; }
	}
}
