/*
 * An order as handed to a payment device, with its id, subtotal, tax, total and line items.
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public interface IPaymentDeviceOrderDetails
    {
        List<IPaymentDeviceOrderItem> LineItems { get; set; }

        long OrderId { get; set; }

        decimal Subtotal { get; set; }

        decimal TaxTotal { get; set; }

        decimal Total { get; set; }
    }
}
