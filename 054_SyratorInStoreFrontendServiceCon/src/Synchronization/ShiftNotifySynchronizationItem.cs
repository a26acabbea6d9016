/*
 * Shift notify item that adds per-business-date modified times to the base key and timestamp
 * pairs; both lists start empty.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class ShiftNotifySynchronizationItem : NotifySynchronizationItem
	{
		public List<ShiftSyncTimestamp> ShiftTimestamps { get; set; }

		public ShiftNotifySynchronizationItem() : base(SynchronizationItemType.ShiftNotify)
		{
			ShiftTimestamps = new List<ShiftSyncTimestamp>();
		}
	}
}
