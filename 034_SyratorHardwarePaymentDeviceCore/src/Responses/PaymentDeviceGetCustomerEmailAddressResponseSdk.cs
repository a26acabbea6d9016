using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceGetCustomerEmailAddressResponseSdk : PaymentDeviceBaseResponseSdk
  {
    /// <summary>
    /// Stays null on a failed prompt; a success built from a code and a string alone takes the string as the e-mail address.
    /// </summary>
    public string EmailAddress { get; }
    public PaymentDeviceGetCustomerEmailAddressResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message) :
      base(resultCode, resultCode == PaymentDeviceResultCodeSdk.Success ? null : message)
    {
      EmailAddress = resultCode == PaymentDeviceResultCodeSdk.Success ? message : null;
    }

    /// <summary>
    /// Success form; a failed prompt uses the other overload.
    /// </summary>
    public PaymentDeviceGetCustomerEmailAddressResponseSdk(PaymentDeviceResultCodeSdk resultCode, string emailAddress, AdditionalData additionalData = null) :
      base(resultCode, null, additionalData)
    {
      EmailAddress = emailAddress;
    }
  }
}
