/*
 * One order line. SubItems holds more lines of this same interface, so an order can nest as a
 * tree. ExtendedPrice is set on its own and is not derived here from Quantity and UnitPrice.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces
{
    public interface IPaymentDeviceOrderItemSdk
    {
        string Description { get; set; }
        decimal ExtendedPrice { get; set; }
        int Id { get; set; }
        PaymentDeviceOrderItemTypeSdk OrderItemType { get; set; }
        int Quantity { get; set; }
        List<IPaymentDeviceOrderItemSdk> SubItems { get; set; }
        decimal UnitPrice { get; set; }
    }
}
