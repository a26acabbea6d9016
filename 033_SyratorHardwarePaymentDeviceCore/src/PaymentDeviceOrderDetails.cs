using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Core
{
  /// <summary>
  /// Contains the details of an order
  /// </summary>
  public class PaymentDeviceOrderDetails : IPaymentDeviceOrderDetails
  {
    /// <summary>
    /// Order line item details
    /// </summary>
    public List<IPaymentDeviceOrderItem> LineItems { get; set; }

    /// <summary>
    /// Id of the order.
    /// </summary>
    public long OrderId { get; set; }

    /// <summary>
    /// Order subtotal.
    /// </summary>
    public decimal Subtotal { get; set; }

    /// <summary>
    /// Order tax total.
    /// </summary>
    public decimal TaxTotal { get; set; }

    /// <summary>
    /// Order total.
    /// </summary>
    public decimal Total { get; set; }

    /// <summary>
    /// Constructs an instance of OrderDetails with the specified order Id and line items
    /// </summary>
    public PaymentDeviceOrderDetails(long orderId, List<IPaymentDeviceOrderItem> lineItems, decimal subtotal, decimal taxTotal, decimal total)
    {
      // The list is stored as given, not copied, so later changes by the caller show up here.
      LineItems = lineItems;
      OrderId   = orderId;
      Subtotal  = subtotal;
      TaxTotal  = taxTotal;
      // The totals are stored as passed; nothing checks that subtotal plus tax equals total or
      // that values are non-negative.
      Total = total;
    }
  }
}
