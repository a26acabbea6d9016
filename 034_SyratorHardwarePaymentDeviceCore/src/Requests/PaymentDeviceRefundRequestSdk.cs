/*
 * Refund request for an order, with an amount and a payment type. Private setters keep both fixed
 * once the object is built.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
  public class PaymentDeviceRefundRequestSdk : PaymentDeviceBaseRequestSdk
  {
    public decimal Amount { get; private set; }
    public PaymentDevicePaymentTypeSdk PaymentType { get; private set; }

    /// <summary>
    /// The amount is taken as given, with no sign or range check.
    /// </summary>
    public PaymentDeviceRefundRequestSdk(OrderSdk order, decimal amount, PaymentDevicePaymentTypeSdk paymentType, AdditionalData additionalData = null) :
      base(order, additionalData)
    {
      this.Amount = amount;
      this.PaymentType = paymentType;
    }
  }
}
