using Syrator.Hardware.PaymentDevice;
using Pos;

namespace Payment.Common
{
    /// <summary>
    /// Outcome of a tender on the device: the status tells whether a sale, a gift card sale or only
    /// a card read took place.
    /// </summary>
    public class PaymentDeviceTenderingResult
    {
        public decimal Amount { get; set; }
        public string CardTrack2Data { get; set; }
        public PaymentDeviceGiftCardResult GiftCardResult { get; set; }
        public PaymentDeviceSaleRequestStatus SaleRequestStatus { get; set; }
        public Tender Tender { get; set; }
    }
}
