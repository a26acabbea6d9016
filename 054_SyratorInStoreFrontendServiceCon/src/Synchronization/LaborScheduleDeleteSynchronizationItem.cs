/*
 * Deletes a labor schedule named by a date key.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class LaborScheduleDeleteSynchronizationItem : KeyedSynchronizationItem
	{
		/// <summary>
		/// A null key gives null; otherwise DateTime.Parse reads it with the current culture and
		/// throws on text it cannot read.
		/// </summary>
		public DateTime? BusinessDate => Key == null? (DateTime?)null : DateTime.Parse(Key);

		public LaborScheduleDeleteSynchronizationItem() : base(SynchronizationItemType.LaborScheduleDelete)
		{
		}
	}
}
