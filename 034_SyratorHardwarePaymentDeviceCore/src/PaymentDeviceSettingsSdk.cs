/*
 * Settable bag of device connection and prompt options. Its nullable members let an unset value be
 * told apart from false or zero.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;

namespace Syrator.Hardware.PaymentDevice.CoreSdk
{
  public class PaymentDeviceSettingsSdk : IPaymentDeviceSettingsSdk
  {
    public string MerchantId { get; set; }
    public bool? PromptForTip { get; set; }
    public bool? PromptForTotal { get; set; }
    public string UriAddress { get; set; }
    public int? Timeout { get; set; }
    /// <summary>
    /// ushort bounds each port to 0 through 65535.
    /// </summary>
    public ushort? Port { get; set; }
    public ushort? SecondaryPort { get; set; }
  }
}
