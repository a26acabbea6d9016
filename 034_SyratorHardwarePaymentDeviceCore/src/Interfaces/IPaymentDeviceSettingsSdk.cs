/*
 * Connection and prompt settings for a device; the nullable fields can stay null instead of
 * defaulting to 0 or false.
 */
namespace Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces
{
    public interface IPaymentDeviceSettingsSdk
    {
        string MerchantId { get; set; }
        ushort? Port { get; set; }
        bool? PromptForTip { get; set; }
        bool? PromptForTotal { get; set; }
        string UriAddress { get; set; }
        int? Timeout { get; set; }
        ushort? SecondaryPort { get; set; }
    }
}
