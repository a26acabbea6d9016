using System.IO.Ports;

namespace Syrator.Hardware
{
    /// <summary>
    /// Connection settings of a printer: the COM port for serial printers, Location for network
    /// (IP address) and Windows (printer name) ones.
    /// </summary>
    public class PrinterServerSettings
    {
        public int BaudRate { get; set; }
        public int ComPort { get; set; }
        public int DataBits { get; set; }
        public Handshake Handshake { get; set; }
        public string Location { get; set; }
        public Parity Parity { get; set; }

        public PrinterServerSettings()
        {
            ComPort = 1;
            BaudRate = 9600;
            DataBits = 8;
        }
    }
}
