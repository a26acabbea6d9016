using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceGetCustomerPhoneNumberResponseSdk : PaymentDeviceBaseResponseSdk
  {
    /// <summary>
    /// Stays null when the message-only constructor is used.
    /// </summary>
    public string PhoneNumber { get; }
    public PaymentDeviceGetCustomerPhoneNumberResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message) :
      base(resultCode, message)
    { }

    /// <summary>
    /// Success form; a failed prompt uses the other overload.
    /// </summary>
    public PaymentDeviceGetCustomerPhoneNumberResponseSdk(PaymentDeviceResultCodeSdk resultCode, string phoneNumber, AdditionalData additionalData = null) :
      base(resultCode, null, additionalData)
    {
      PhoneNumber = phoneNumber;
    }
  }
}
