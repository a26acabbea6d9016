/*
 * Deletes a fingerprint named by its string key.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class FingerprintDeleteSynchronizationItem : KeyedSynchronizationItem
	{
		/// <summary>
		/// A null key gives null; a non-numeric key makes int.Parse throw.
		/// </summary>
		public int? EmployeeId => Key == null? (int?)null : int.Parse(Key);

		public FingerprintDeleteSynchronizationItem() : base(SynchronizationItemType.FingerprintDelete)
		{
		}
	}
}
