/*
 * Carries a future-dated order's new XML and modified time; unlike the add item it has no creation
 * business date.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class FutureDateOrderUpdateSynchronizationItem : SynchronizationItem
	{
		public DateTimeOffset ModifiedTime { get; set; }

		public string OrderXml { get; set; }

		public FutureDateOrderUpdateSynchronizationItem() : base(SynchronizationItemType.FutureDateOrderUpdate)
		{
		}
	}
}
