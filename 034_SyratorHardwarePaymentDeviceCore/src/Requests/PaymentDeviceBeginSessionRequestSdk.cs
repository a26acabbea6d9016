/*
 * Request that opens a device session for an order, with its line details, an invoice number and a
 * swipe-ahead flag.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
  public class PaymentDeviceBeginSessionRequestSdk : PaymentDeviceBaseRequestSdk
  {
    /// <summary>
    /// Unlike the other members this is a public field, not a get-only property, so any holder can
    /// replace it after construction.
    /// </summary>
    public IPaymentDeviceOrderDetailsSdk OrderDetails;
    public string InvoiceNumber { get; }
    public bool IsSwipeAheadEnabled { get; }
    /// <summary>
    /// Nothing is validated; a null orderDetails or invoiceNumber is stored as given.
    /// </summary>
    public PaymentDeviceBeginSessionRequestSdk(OrderSdk order, IPaymentDeviceOrderDetailsSdk orderDetails, string invoiceNumber, bool isSwipeAheadEnabled, AdditionalData additionalData = null) :
      base(order, additionalData)
    {
      this.InvoiceNumber = invoiceNumber;
      this.IsSwipeAheadEnabled = isSwipeAheadEnabled;
      this.OrderDetails = orderDetails;
    }
  }
}
