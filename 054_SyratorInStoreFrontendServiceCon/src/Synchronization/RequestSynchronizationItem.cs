/*
 * Keyed sync item with an Add flag; the caller supplies the item type.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class RequestSynchronizationItem : KeyedSynchronizationItem
	{
		public bool Add { get; set; }

		public RequestSynchronizationItem(SynchronizationItemType itemType) : base(itemType)
		{
		}
	}
}
