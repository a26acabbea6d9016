/*
 * NONE is -1, so the default zero means PAYMENT_REFERENCE_ID.
 */
namespace Fenletec.PosLib.Common.Enums
{
    public enum PaymentLookupParameter
    {
        NONE = -1,
        PAYMENT_REFERENCE_ID = 0,
        PAYMENT_DATE = 1
    }
}
