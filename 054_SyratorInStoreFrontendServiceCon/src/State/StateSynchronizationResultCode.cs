/*
 * Result codes for state synchronization: a general error and a too-many-requests error.
 */
namespace Syrator.InStoreFrontendService.Contracts.State
{
	public class StateSynchronizationResultCode
	{
		public const int StateSynchronizationError = 1001;
		public const int TooManyRequestsError = 1002;
	}
}
