/*
 * Session-end outcome carrying only a result code, so Message and AdditionalData are always null.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceEndSessionResponseSdk : PaymentDeviceBaseResponseSdk
  {
    public PaymentDeviceEndSessionResponseSdk(PaymentDeviceResultCodeSdk resultCode) :
      base(resultCode, null)
    { }
  }
}
