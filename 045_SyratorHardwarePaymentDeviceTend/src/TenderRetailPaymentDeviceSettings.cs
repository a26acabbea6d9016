/*
 * Holds the terminal's TCP address, optional port and terminal ID.
 */
namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public class TenderRetailPaymentDeviceSettings
    {
        public ushort? Port { get; set; }
        public string TcpIpAddress { get; set; }
        public string TerminalId { get; set; }
    }
}
