/*
 * Result of an adjust. Success carries the amount, reference number and tip, while failure carries
 * only a code and a message.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceAdjustResponseSdk : PaymentDeviceBaseResponseSdk
  {
    public decimal Amount { get; }
    public string ReferenceNumber { get; }
    public decimal TipAmount { get; }

    /// <summary>
    /// The base gets null as the message, so Message is null on this path.
    /// </summary>
    public PaymentDeviceAdjustResponseSdk(PaymentDeviceResultCodeSdk resultCode, decimal amount, string referenceNumber, decimal tipAmount, AdditionalData additionalData = null) :
      base(resultCode, null, additionalData)
    {
      this.Amount = amount;
      this.ReferenceNumber = referenceNumber;
      this.TipAmount = tipAmount;
    }

    /// <summary>
    /// Failure form: Amount and TipAmount stay 0, and ReferenceNumber and AdditionalData stay null.
    /// </summary>
    public PaymentDeviceAdjustResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message) :
      base(resultCode, message)
    { }
  }
}
