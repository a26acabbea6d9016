/*
 * Sync item adding fingerprint data; the constructor fixes its type to FingerprintAdd.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class FingerprintAddSynchronizationItem : SynchronizationItem
	{
		public FingerprintData FingerprintData { get; set; }

		public FingerprintAddSynchronizationItem() : base(SynchronizationItemType.FingerprintAdd)
		{
		}
	}
}
