/*
 * Notify item for fingerprints, carrying key and timestamp pairs from its base.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class FingerprintNotifySynchronizationItem : NotifySynchronizationItem
	{
		public FingerprintNotifySynchronizationItem() : base(SynchronizationItemType.FingerprintNotify)
		{
		}
	}
}
