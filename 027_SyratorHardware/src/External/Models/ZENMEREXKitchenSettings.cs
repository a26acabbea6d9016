/*
 * Kitchen settings that add an address, an optional port and an on-the-fly flag.
 */
namespace Syrator.Hardware.External.Models
{
    public class ZENMEREXKitchenSettings : ExternalKitchenSettings
    {
        public string IPAddress { get; set; }
        public int? IPPort { get; set; }
        public bool OnTheFlyEnabled { get; set; } = false;
    }
}
