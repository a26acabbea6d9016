/*
 * Holds the VeriFone Point options as plain settable properties with no validation; Port and
 * IsSwipeAheadEnabled are nullable so they can be left unset, and SAFDisplayMessageInterval starts
 * at 60.
 */
using Pos;

namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    public class VerifonePointPaymentDeviceSettings
    {
        public bool AutoTenderEnabled { get; set; }
        public CardInputMethod CardInputMethod { get; set; }
        public bool CharityRoundUp { get; set; }
        public GiftCardProcessingMode GiftCardProcessingMode { get; set; }
        public bool? IsSwipeAheadEnabled { get; set; }
        public ushort? Port { get; set; }
        public bool PreAuthEnabled { get; set; }
        public string TcpIpAddress { get; set; }
        public bool SAFDisplayMessageEnabled { get; set; }
        public int SAFDisplayMessageInterval { get; set; } = 60;
    }
}
