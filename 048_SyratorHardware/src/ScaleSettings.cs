/*
 * Serial connection settings for a scale. A new instance defaults to COM1 at 9600 baud, with no
 * parity and RTS handshaking.
 */
using System.IO.Ports;

namespace Syrator.Hardware
{
    public class ScaleSettings
    {
        public int BaudRate { get; set; }

        public int ComPort { get; set; }

        public Parity Parity { get; set; }

        public Handshake Handshake { get; set; }

        public ScaleSettings()
        {
            BaudRate = 9600;
            ComPort = 1;
            Handshake = Handshake.RequestToSend;
            Parity = Parity.None;
        }
    }
}
