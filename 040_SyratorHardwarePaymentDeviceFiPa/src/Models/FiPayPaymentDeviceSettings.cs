/*
 * Settings for one payment device; Timeout is nullable, so an unset value is distinct from zero,
 * and a ushort Port limits ports to 0–65535.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Models
{
    public class FiPayPaymentDeviceSettings
    {
        public string MerchantId { get; set; }

        public ushort Port { get; set; }

        public string TcpIpAddress { get; set; }

        public string TerminalId { get; set; }

        public int? Timeout { get; set; }
    }
}
