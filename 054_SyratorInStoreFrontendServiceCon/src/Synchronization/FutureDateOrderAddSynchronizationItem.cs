/*
 * Adds a future-dated order as XML, with the business date it was created on and its last modified
 * time; typed FutureDateOrderAdd.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class FutureDateOrderAddSynchronizationItem : SynchronizationItem
	{
		public DateTime CreatedBusinessDate { get; set; }

		public DateTimeOffset ModifiedTime { get; set; }

		public string OrderXml { get; set; }

		public FutureDateOrderAddSynchronizationItem() : base(SynchronizationItemType.FutureDateOrderAdd)
		{
		}
	}
}
