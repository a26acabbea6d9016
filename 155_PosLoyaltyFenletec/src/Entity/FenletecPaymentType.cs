/*
 * Four payment kinds; default numbering gives PaypalBA 0 through ApplePay 3.
 */
namespace Pos.Loyalty.Fenletec.Entity
{
    public enum FenletecPaymentType
    {
        PaypalBA,
        PaypalCI,
        VenmoCI,
        ApplePay
    }
}
