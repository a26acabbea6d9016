/*
 * Carries in-store settings as a single string.
 */
namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class GetInStoreSettingsResponse
	{
		public string Settings { get; set; }
	}
}
