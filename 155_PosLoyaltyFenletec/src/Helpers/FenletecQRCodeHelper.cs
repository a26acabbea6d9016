using System.Text.RegularExpressions;

namespace Pos.Loyalty.Fenletec.Helpers
{
    /// <summary>
    /// Tells the kinds of scanned code apart by their shapes: a coupon code of eight dash-separated
    /// blocks and a tail, a redemption code (REDEMPTION or REDEEM in it), a customer code (ten
    /// digits first), a single scan token ("lt" and 14 letters or digits), a single scan payment
    /// token ("PY" and at least 16 more), a single scan code (the "SSF" prefix of single scan
    /// codes), Venmo ("CI" and 10) and PayPal ("CI" and 7 to 31) check-ins; anything else is Unknown.
    /// </summary>
    public static class FenletecQRCodeHelper
    {
        private static readonly Regex CouponCode = new Regex(@"^[0-9A-Za-z]{8}-[0-9A-Za-z]{8}-[0-9A-Za-z]{8}-[0-9A-Za-z]{8}-[0-9A-Za-z]{9}-[0-9A-Za-z]{8}-[0-9A-Za-z]{8}-[0-9A-Za-z]{9}-[0-9A-Za-z@_\-. +]*$");
        private static readonly Regex Customer = new Regex(@"^[0-9]{10}");
        private static readonly Regex SingleScanToken = new Regex(@"^lt[0-9A-Za-z]{14}$");
        private static readonly Regex SingleScanPaymentToken = new Regex(@"^PY[0-9A-Za-z]{14,}$");
        private static readonly Regex VenmoCheckIn = new Regex(@"^CI[0-9A-Za-z]{10}$");
        private static readonly Regex PaypalCheckIn = new Regex(@"^CI[0-9A-Za-z]{7,31}$");

        public static QRCodeType GetQRCodeType(string qrCode)
        {
            if (string.IsNullOrEmpty(qrCode))
            {
                return QRCodeType.Unknown;
            }
            if (CouponCode.IsMatch(qrCode))
            {
                return QRCodeType.CouponCode;
            }
            if (qrCode.Contains("REDEMPTION") || qrCode.Contains("REDEEM"))
            {
                return QRCodeType.RedemptionCode;
            }
            if (Customer.IsMatch(qrCode) && !qrCode.Contains("CHECKIN"))
            {
                return QRCodeType.Customer;
            }
            if (SingleScanToken.IsMatch(qrCode))
            {
                return QRCodeType.SingleScanToken;
            }
            if (SingleScanPaymentToken.IsMatch(qrCode))
            {
                return QRCodeType.SingleScanPaymentToken;
            }
            if (qrCode.StartsWith("SSF"))
            {
                return QRCodeType.SingleScanCode;
            }
            if (VenmoCheckIn.IsMatch(qrCode))
            {
                return QRCodeType.VenmoCI;
            }
            if (PaypalCheckIn.IsMatch(qrCode))
            {
                return QRCodeType.PaypalCI;
            }
            return QRCodeType.Unknown;
        }
    }
}
