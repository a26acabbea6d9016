/*
 * Notify item for labor schedules that adds an optional start and end date to the key and
 * timestamp pairs.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class LaborScheduleNotifySynchronizationItem : NotifySynchronizationItem
	{
		public DateTime? StartDate { get; set; }
		public DateTime? EndDate { get; set; }

		public LaborScheduleNotifySynchronizationItem() : base(SynchronizationItemType.LaborScheduleNotify)
		{
		}
	}
}
