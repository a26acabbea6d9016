/*
 * Outcome of a cancel. One constructor takes a message and the other extra data, and whichever is
 * not supplied stays null.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceCancelResponseSdk : PaymentDeviceBaseResponseSdk
  {

    public PaymentDeviceCancelResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message) :
      base(resultCode, message)
    { }
    /// <summary>
    /// The base gets null as the message, so Message is null here.
    /// </summary>
    public PaymentDeviceCancelResponseSdk(PaymentDeviceResultCodeSdk resultCode, AdditionalData additionalData = null) :
      base(resultCode, null, additionalData)
    { }
  }
}
