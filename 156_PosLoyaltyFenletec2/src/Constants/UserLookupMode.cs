/*
 * Ways to identify a customer for lookup, from card, email and phone to scanned codes and tokens.
 */
namespace Pos.Loyalty.Fenletec2.Constants
{
    public enum UserLookupMode
    {
        CardNumber,
        EmailAddress,
        PhoneNumber,
        QRCode,
        SingleScanToken,
        SingleScanPaymentToken,
        SingleScanCode,
        PaypalCI,
        VenmoCI
    }
}
