/*
 * Mutable data holder for one order line sent to a payment device. SubItems nests further items
 * and stays null until set, because the parameterless constructor assigns nothing.
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public class PaymentDeviceOrderItem : IPaymentDeviceOrderItem
    {
        public PaymentDeviceOrderItem()
        {
        }

        public string Description { get; set; }

        public decimal ExtendedPrice { get; set; }

        public int Id { get; set; }

        public PaymentDeviceOrderItemType OrderItemType { get; set; }

        public int Quantity { get; set; }

        public List<IPaymentDeviceOrderItem> SubItems { get; set; }

        public decimal UnitPrice { get; set; }
    }
}
