/*
 * Interface that builds name-value pairs of extra data from a PaymentDeviceResult, with separate
 * methods for credit card, gift card and void results.
 */
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    public interface IFreedomPayAdditionalDataBuilder
    {
        Syrator.NameValuePairs GetAdditionalDataForCreditCard(PaymentDeviceResult result);
        Syrator.NameValuePairs GetAdditionalDataForGiftCard(PaymentDeviceResult result);
        Syrator.NameValuePairs GetAdditionalDataForVoid(PaymentDeviceResult result);
    }
}
