/*
 * Group settings as XML with a non-nullable integer version.
 */
namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class GetGroupSettingsResponse
	{
		public string SettingsXml { get; set; }
		public int Version { get; set; }
	}
}
