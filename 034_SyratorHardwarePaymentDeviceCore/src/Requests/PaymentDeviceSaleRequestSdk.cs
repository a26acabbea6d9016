/*
 * Sale request carrying the amount to charge, the payment type, and whether the card is keyed in
 * by hand.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
  public class PaymentDeviceSaleRequestSdk : PaymentDeviceBaseRequestSdk
  {
    public decimal Amount { get; private set; }
    public bool UseManualEntry { get; private set; }
    public PaymentDevicePaymentTypeSdk PaymentType { get; private set; }

    /// <summary>
    /// useManualEntry follows paymentType in the parameters, so positional callers must keep this
    /// order; the amount's sign is not checked.
    /// </summary>
    public PaymentDeviceSaleRequestSdk(OrderSdk order, decimal amount, PaymentDevicePaymentTypeSdk paymentType, bool useManualEntry, AdditionalData additionalData = null) :
      base(order, additionalData)
    {
      this.Amount = amount;
      this.UseManualEntry = useManualEntry;
      this.PaymentType = paymentType;
    }
  }
}
