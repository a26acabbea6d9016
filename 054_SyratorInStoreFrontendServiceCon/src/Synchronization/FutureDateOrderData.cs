/*
 * Full record of a future-dated order: XML body, status, pickup time, total, item count, section,
 * and creation and modification times held as DateTime.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class FutureDateOrderData
	{
		public long OrderId { get; set; }
		public string OrderXml { get; set; }
		public FutureDateOrderStatus Status { get; set; }
		public DateTime CreatedTime { get; set; }
		public DateTime ModifiedTime { get; set; }
		public DateTime PickupTime { get; set; }
		public decimal Total { get; set; }
		public int ItemCount { get; set; }
		public DateTime CreatedBusinessDate { get; set; }
		public int SectionId { get; set; }
	}
}
