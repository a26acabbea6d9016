/*
 * Deletes a shift named by its key.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class ShiftDeleteSynchronizationItem : KeyedSynchronizationItem
	{
		/// <summary>
		/// A null key yields null; Guid.Parse throws on a malformed key.
		/// </summary>
		public Guid? ShiftId => Key == null? (Guid?)null : Guid.Parse(Key);

		public ShiftDeleteSynchronizationItem() : base(SynchronizationItemType.ShiftDelete)
		{
		}
	}
}
