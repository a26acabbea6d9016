/*
 * Holds the connection and model settings for a drive-thru timer, with a default address and port
 * set by the constructor.
 */
using System.Net;

namespace Syrator.Hardware
{
    public class DriveThruTimerSettings
    {
        public DriveThruTimerSettings()
        {
            IpPort = 48501;
            IpAddress = "192.168.20.51";
        }

        public Pos.OrderConfirmationDisplayInterfaceType? InterfaceType { get; set; }

        public Pos.OrderConfirmationDisplayModel? Model { get; set; }

        public string IpAddress { get; set; }

        public int IpPort { get; set; }

        public int TerminalId { get; set; }

        public IPAddress GetIPAddress()
        {
            // Returns null when IpAddress does not parse.
            IPAddress.TryParse(IpAddress, out var ipAdress);
            return ipAdress;
        }
    }
}
