/*
 * Card brands and tender kinds that the response classes read from field 11 with case-insensitive
 * Enum.TryParse.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Enums
{
    public enum FiPayCardTypeResponse
    {
        /// <summary>
        /// A failed parse leaves this zero value, so None also covers unknown or empty card types.
        /// </summary>
        None = 0,
        AMEX = 1,
        Cash = 2,
        DBT = 3,
        DFCQ = 4,
        DINERS = 5,
        DISC = 6,
        EBT = 7,
        ILVRW = 8,
        JCB = 9,
        LTCE = 10,
        LVEX = 11,
        LVGFT = 12,
        MC = 13,
        MCFL = 14,
        PAYPAL = 15,
        UPAY = 16,
        VISA = 17,
        VISAFL = 18,
        PRIV = 19,
        ALIPAY = 20,
        WECHATPAY = 21,
        KLARNA = 22,
        Giftcard = 23,
        Venmo = 24
    }
}
