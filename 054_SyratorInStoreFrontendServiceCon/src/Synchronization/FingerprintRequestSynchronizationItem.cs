/*
 * Requests a fingerprint by its string key.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class FingerprintRequestSynchronizationItem : RequestSynchronizationItem
	{
		/// <summary>
		/// Reads the key as an int, null when unset; a non-numeric key throws.
		/// </summary>
		public int? EmployeeId => Key == null? (int?)null : int.Parse(Key);

		public FingerprintRequestSynchronizationItem() : base(SynchronizationItemType.FingerprintRequest)
		{
		}
	}
}
