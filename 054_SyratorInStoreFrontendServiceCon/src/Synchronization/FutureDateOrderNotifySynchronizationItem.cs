/*
 * Notify item for future-dated orders, with key and timestamp pairs from its base.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class FutureDateOrderNotifySynchronizationItem : NotifySynchronizationItem
	{
		public FutureDateOrderNotifySynchronizationItem() : base(SynchronizationItemType.FutureDateOrderNotify)
		{
		}
	}
}
