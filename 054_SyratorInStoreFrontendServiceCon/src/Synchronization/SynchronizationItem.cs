/*
 * Base sync item tagged by type; the parameterless constructor leaves ItemType at its default
 * value.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class SynchronizationItem
	{
		public SynchronizationItemType ItemType { get; set; }

		public SynchronizationItem()
		{
		}

		public SynchronizationItem(SynchronizationItemType itemType)
		{
			ItemType = itemType;
		}
	}
}
