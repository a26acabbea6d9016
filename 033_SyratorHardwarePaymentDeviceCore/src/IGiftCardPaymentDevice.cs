/*
 * Gift card operations for a device. Each takes a loosely typed string-keyed property bag and
 * returns a generic PaymentDeviceResult. The keys and value types each operation expects are a
 * convention between caller and implementation that the compiler does not check.
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public interface IGiftCardPaymentDevice
    {
        PaymentDeviceResult GiftCardActivate(IDictionary<string, object> propertyBag);
        PaymentDeviceResult GiftCardAdjust(IDictionary<string, object> propertyBag);
        PaymentDeviceResult GiftCardCashOut(IDictionary<string, object> propertyBag);
        PaymentDeviceResult GiftCardCheckBalance(IDictionary<string, object> propertyBag);
        PaymentDeviceResult GiftCardRefund(IDictionary<string, object> propertyBag);
        PaymentDeviceResult GiftCardReload(IDictionary<string, object> propertyBag);
        PaymentDeviceResult GiftCardSale(IDictionary<string, object> propertyBag);
        PaymentDeviceResult GiftCardVoid(IDictionary<string, object> propertyBag);
    }
}
