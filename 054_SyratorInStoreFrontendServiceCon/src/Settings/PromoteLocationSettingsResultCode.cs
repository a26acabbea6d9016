/*
 * Defines a single integer result code as a compile-time constant.
 */
namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public static class PromoteLocationSettingsResultCode
	{
		/// <summary>
		/// Being const, its value is copied into callers when they compile.
		/// </summary>
		public const int LocationSettingsNotFound = 1001;
	}
}
