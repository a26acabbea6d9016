/*
 * Global settings as XML; Version is nullable, so it may be absent.
 */
namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class GetGlobalSettingsResponse
	{
		public string SettingsXml { get; set; }
		public int? Version { get; set; }
	}
}
