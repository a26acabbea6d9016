/*
 * Deletes a future-dated order named by its key.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class FutureDateOrderDeleteSynchronizationItem : KeyedSynchronizationItem
	{
		/// <summary>
		/// Parses the key as a long order id; null stays null, non-numeric text throws.
		/// </summary>
		public long? OrderId => Key == null? (long?)null : long.Parse(Key);

		public FutureDateOrderDeleteSynchronizationItem() : base(SynchronizationItemType.FutureDateOrderDelete)
		{
		}
	}
}
