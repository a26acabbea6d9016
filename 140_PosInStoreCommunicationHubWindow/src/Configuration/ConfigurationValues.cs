/*
 * Reads the hub URL and location id from app settings once, when the class is first used.
 */
using System.Configuration;

namespace Pos.InStore.CommunicationHub.WindowsService.Configuration
{
    public static class ConfigurationValues
    {
        public static string HubURL = ConfigurationManager.AppSettings["HubURL"];
        public static string LocationId = ConfigurationManager.AppSettings["LocationId"];
    }
}
