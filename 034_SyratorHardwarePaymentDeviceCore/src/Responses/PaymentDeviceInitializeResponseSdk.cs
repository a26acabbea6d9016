/*
 * Outcome of device initialization, built either with a message or with optional extra data.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceInitializeResponseSdk : PaymentDeviceBaseResponseSdk
  {
    public PaymentDeviceInitializeResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message) :
      base(resultCode, message)
    { }

    /// <summary>
    /// Message is null here, and AdditionalData is null too unless a bag is passed.
    /// </summary>
    public PaymentDeviceInitializeResponseSdk(PaymentDeviceResultCodeSdk resultCode, AdditionalData additionalData = null) :
      base(resultCode, null, additionalData)
    { }
  }
}
