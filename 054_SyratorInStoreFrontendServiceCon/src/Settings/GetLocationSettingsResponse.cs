/*
 * Returns a location's settings XML and version with its names, numbers, parent id, and a flag
 * saying whether the settings are up to date.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class GetLocationSettingsResponse
	{
		public string GroupLocationName { get; set; }
		public int GroupLocationNumber { get; set; }
		public Guid Id { get; set; }
		public string LocationSystemName { get; set; }
		public int LocationSystemNumber { get; set; }
		public Guid ParentId { get; set; }
		public bool SettingsAreUpToDate { get; set; }
		public string SettingsXml { get; set; }
		public int Version { get; set; }
	}
}
