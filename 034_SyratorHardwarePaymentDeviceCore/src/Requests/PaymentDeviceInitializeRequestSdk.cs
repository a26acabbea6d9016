/*
 * Request that hands a device its SettingsSdk, which holds the register settings and device JSON,
 * along with an order and extra data.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Entities;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Requests
{
  public class PaymentDeviceInitializeRequestSdk : PaymentDeviceBaseRequestSdk
  {
    public SettingsSdk SettingsSdk { get; }

    public PaymentDeviceInitializeRequestSdk(OrderSdk order, SettingsSdk settings, AdditionalData additionalData = null) :
      base(order, additionalData)
    {
      this.SettingsSdk = settings;
    }
  }
}
