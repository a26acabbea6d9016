/*
 * Sync item naming its target by string key; its protected constructor leaves construction to
 * subclasses.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class KeyedSynchronizationItem : SynchronizationItem
	{
		public string Key { get; set; }

		protected KeyedSynchronizationItem(SynchronizationItemType itemType) : base(itemType)
		{
		}
	}
}
