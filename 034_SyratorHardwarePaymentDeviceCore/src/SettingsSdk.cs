/*
 * Pairs the register settings with the device settings JSON string so both travel together, for
 * example inside PaymentDeviceInitializeRequestSdk.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;

namespace Syrator.Hardware.PaymentDevice.CoreSdk
{

  public class SettingsSdk
  {
    public string PaymentDeviceSettingsJsonSdk { get; }
    public IRegisterSettingsSdk RegisterSettingsSdk { get; }

    /// <param name="paymentDeviceSettingsSdk">Stringified JSON of payment device settings</param>
    public SettingsSdk(IRegisterSettingsSdk registerSettingsSdk, string paymentDeviceSettingsSdk)
    {
      // Both values are stored as given, unparsed and unchecked, including null or empty strings.
      this.PaymentDeviceSettingsJsonSdk = paymentDeviceSettingsSdk;
      this.RegisterSettingsSdk = registerSettingsSdk;
    }
  }
}
