/*
 * Order data for a device: an id, line items, and three decimal totals that are each set
 * separately, not computed here.
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces
{
    public interface IPaymentDeviceOrderDetailsSdk
    {
        List<IPaymentDeviceOrderItemSdk> LineItems { get; set; }
        long OrderId { get; set; }
        decimal Subtotal { get; set; }
        decimal TaxTotal { get; set; }
        decimal Total { get; set; }
    }
}
