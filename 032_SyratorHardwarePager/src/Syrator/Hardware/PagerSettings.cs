/*
 * Connection settings: Address for network transmitters, and COM port number, baud rate and parity
 * for serial.
 */
using System.IO.Ports;

namespace Syrator.Hardware
{
    public class PagerSettings
    {
        public string Address { get; set; }
        public int BaudRate { get; set; }
        public int ComPort { get; set; }
        public Handshake Handshake { get; set; }
        public Parity Parity { get; set; }
    }
}
