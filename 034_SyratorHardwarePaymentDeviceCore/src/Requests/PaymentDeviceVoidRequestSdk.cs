/*
 * Void request for an earlier payment, carrying an amount, a tip, a payment type and an IsRefund
 * flag.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
  public class PaymentDeviceVoidRequestSdk : PaymentDeviceBaseRequestSdk
  {
    /// <summary>
    /// Amount, IsRefund and TipAmount have public setters, so any holder can change them after
    /// construction; PaymentType cannot be changed that way.
    /// </summary>
    public decimal Amount { get; set; }
    public bool IsRefund { get; set; }
    /// <summary>
    /// Tip amount for the transaction. This value will be added to the Order.Amount.
    /// </summary>
    public decimal TipAmount { get; set; }
    public PaymentDevicePaymentTypeSdk PaymentType { get; private set; }

    /// <summary>
    /// isRefund comes before amount here, and amount and tipAmount are both decimals, so swapping
    /// them positionally still compiles.
    /// </summary>
    public PaymentDeviceVoidRequestSdk(OrderSdk order, bool isRefund, decimal amount, decimal tipAmount, PaymentDevicePaymentTypeSdk paymentType, AdditionalData additionalData = null) :
      base(order, additionalData)
    {
      this.Amount = amount;
      this.IsRefund = isRefund;
      this.TipAmount = tipAmount;
      this.PaymentType = paymentType;
    }

  }
}
