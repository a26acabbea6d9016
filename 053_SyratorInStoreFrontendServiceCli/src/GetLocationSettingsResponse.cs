/*
 * Payload-reference response that adds group and system names and numbers for the location, a
 * version and two status flags.
 */
namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetLocationSettingsResponse : PayloadReferenceResponse
    {
        public string GroupLocationName { get; set; }
        public int GroupLocationNumber { get; set; }
        public string LocationSystemName { get; set; }
        public int LocationSystemNumber { get; set; }
        /// <summary>
        /// Both booleans default to false, and nothing here stops them from being true together.
        /// </summary>
        public bool SettingsAreUpToDate { get; set; }
        public bool SettingsDoNotExist { get; set; }
        public int Version { get; set; }
    }
}
