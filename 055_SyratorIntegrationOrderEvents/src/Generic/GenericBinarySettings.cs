/*
 * Binary-protocol settings. BinaryTransporter trims and parses the address string and reads the
 * port at construction.
 */
namespace Syrator.Integration.OrderEvents.Generic
{
    public class GenericBinarySettings : GenericSettings
    {
        public string IpAddress { get; set; }
        public ushort Port { get; set; }
        public int ReceiveTimeoutInSeconds { get; set; }
        public int SendTimeoutInSeconds { get; set; }
    }
}
