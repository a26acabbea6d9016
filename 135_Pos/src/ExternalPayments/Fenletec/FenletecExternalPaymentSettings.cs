/*
 * Holds the PayPal tender id setting, which defaults to zero.
 */
namespace Pos.ExternalPayments.Fenletec
{
    public class FenletecExternalPaymentSettings
    {
        public int PayPalTenderId { get; set; } = 0;
    }
}
