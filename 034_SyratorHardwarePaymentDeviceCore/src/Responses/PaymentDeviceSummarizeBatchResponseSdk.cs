/*
 * Batch summary outcome. Success reports the transaction count, while failure carries a message
 * and leaves the count at 0.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceSummarizeBatchResponseSdk : PaymentDeviceBaseResponseSdk
  {
    /// <summary>
    /// ulong, so the count cannot be negative. It has a public setter, so it can be filled in after
    /// the response is built.
    /// </summary>
    public ulong TransactionCount { get; set; }

    public PaymentDeviceSummarizeBatchResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message) :
      base(resultCode, message)
    { }

    public PaymentDeviceSummarizeBatchResponseSdk(PaymentDeviceResultCodeSdk resultCode, ulong transactionCount, AdditionalData additionalData = null) :
      base(resultCode, null, additionalData)
    {
      this.TransactionCount = transactionCount;
    }
  }
}
