/*
 * Sync item carrying updated fingerprint data, typed FingerprintUpdate by its constructor.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class FingerprintUpdateSynchronizationItem : SynchronizationItem
	{
		public FingerprintData FingerprintData { get; set; }

		public FingerprintUpdateSynchronizationItem() : base(SynchronizationItemType.FingerprintUpdate)
		{
		}
	}
}
