/*
 * Request to adjust an existing charge, carrying the new amount and tip along with the order and
 * extra data kept by the base request.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
  public class PaymentDeviceAdjustRequestSdk : PaymentDeviceBaseRequestSdk
  {
    public decimal Amount { get; }
    public decimal TipAmount { get; }

    /// <summary>
    /// Amount and tip are stored as given, with no check relating them or rejecting negatives.
    /// </summary>
    public PaymentDeviceAdjustRequestSdk(OrderSdk order, decimal amount, decimal tipAmount, AdditionalData additionalData = null) :
      base(order, additionalData)
    {
      this.Amount = amount;
      this.TipAmount = tipAmount;
    }
  }
}
