using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Responses
{
  public class PaymentDeviceGetCustomerEmailAddressResponseSdk : PaymentDeviceBaseResponseSdk
  {
    /// <summary>
    /// Stays null when the message-only constructor is used.
    /// </summary>
    public string EmailAddress { get; }
    public PaymentDeviceGetCustomerEmailAddressResponseSdk(PaymentDeviceResultCodeSdk resultCode, string message) :
      base(resultCode, message)
    { }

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
