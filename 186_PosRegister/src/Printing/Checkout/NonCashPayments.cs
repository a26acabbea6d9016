/*
 * Holds running totals for check, gift certificate and house account payments, with no logic of
 * its own.
 */
namespace Pos.Register.Printing.Checkout
{
    internal class NonCashPayments
    {
        internal decimal CheckTotal { get; set; }
        internal decimal GiftCertificateTotal { get; set; }
        internal decimal HouseAccountTotal { get; set; }
    } // internal class NonCashPayments
} // namespace Pos.Register.Printing.Checkout
