/*
 * Outcome of uploading order details, holding only a code and a message; AdditionalData is always
 * null.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceUploadOrderDetailsResponseSdk : PaymentDeviceBaseResponseSdk
  {
    public PaymentDeviceUploadOrderDetailsResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message) :
      base(resultCode, message)
    { }
  }
}
