using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceGetCustomerPhoneNumberResponseSdk : PaymentDeviceBaseResponseSdk
  {
    /// <summary>
    /// Stays null on a failed prompt; a success built from a code and a string alone takes the string as the phone number.
    /// </summary>
    public string PhoneNumber { get; }
    public PaymentDeviceGetCustomerPhoneNumberResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message) :
      base(resultCode, resultCode == PaymentDeviceResultCodeSdk.Success ? null : message)
    {
      PhoneNumber = resultCode == PaymentDeviceResultCodeSdk.Success ? message : null;
    }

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
