/*
 * Classifies scanned QR codes, with Unknown for unrecognized ones. It also names the fields a
 * single-scan code carries, such as payment token and tip amount.
 */
namespace Pos.Loyalty.Fenletec2
{
    public enum QRCodeType
    {
        CouponCode,
        Customer,
        RedemptionCode,
        SingleScanToken,
        SingleScanPaymentToken,
        SingleScanCode,
        Unknown,
        VenmoCI,
        PaypalCI
    }

    public enum SingleScanCodeToken
    {
        PaymentType,
        PaymentToken,
        TipAmount,
        Email,
        CardNumber
    }
}
