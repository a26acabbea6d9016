/*
 * One line of an order for a payment device, with price, quantity and type; lines nest through
 * SubItems, so an item can carry child lines.
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public interface IPaymentDeviceOrderItem
    {
        string Description { get; set; }

        decimal ExtendedPrice { get; set; }

        int Id { get; set; }

        PaymentDeviceOrderItemType OrderItemType { get; set; }

        int Quantity { get; set; }

        List<IPaymentDeviceOrderItem> SubItems { get; set; }

        decimal UnitPrice { get; set; }
    }
}
