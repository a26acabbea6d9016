/*
 * Outcome of opening a session, built either with a message or with extra data alone.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceBeginSessionResponseSdk : PaymentDeviceBaseResponseSdk
  {
    public PaymentDeviceBeginSessionResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message, AdditionalData additionalData = null) :
      base(resultCode, message, additionalData)
    { }

    /// <summary>
    /// A call of (code, null) fits both constructors, so the compiler rejects it as ambiguous
    /// unless the null is cast.
    /// </summary>
    public PaymentDeviceBeginSessionResponseSdk(PaymentDeviceResultCodeSdk resultCode, AdditionalData additionalData = null) :
      base(resultCode, null, additionalData)
    { }
  }
}
