/*
 * Outcome of closing a batch, built either with a message or with extra data alone; the other
 * value stays null.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceCloseBatchResponseSdk : PaymentDeviceBaseResponseSdk
  {
    public PaymentDeviceCloseBatchResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message, AdditionalData additionalData = null) :
      base(resultCode, message, additionalData)
    { }

    /// <summary>
    /// Success form with Message null. The bag still defaults to null when it is omitted.
    /// </summary>
    public PaymentDeviceCloseBatchResponseSdk(PaymentDeviceResultCodeSdk resultCode, AdditionalData additionalData = null) :
      base(resultCode, null, additionalData)
    { }
  }
}
