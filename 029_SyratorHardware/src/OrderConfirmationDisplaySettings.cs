/*
 * Holds a display's COM port and network endpoint, with defaults set by the constructor.
 */
using System.Net;

namespace Syrator.Hardware
{
    public class OrderConfirmationDisplaySettings
    {
        public int ComPort { get; set; }
        public string IpAddress { get; set; }
        public int IpPort { get; set; }

        public IPAddress GetIpAddress()
        {
            // An unparsable address leaves address null, and that null is returned.
            IPAddress.TryParse(IpAddress, out IPAddress address);
            return address;
        }

        public OrderConfirmationDisplaySettings()
        {
            ComPort = 1;
            IpPort = 48501;
            IpAddress = "192.168.20.51";
        }
    }
}
