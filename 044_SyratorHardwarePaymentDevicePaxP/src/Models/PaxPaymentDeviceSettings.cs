/*
 * Holds device connection settings; the nullable PromptForTip can stay unset rather than false.
 */
namespace Syrator.Hardware.PaymentDevice.PaxPosLink.Models;

public class PaxPaymentDeviceSettings
{
    public bool? PromptForTip { get; set; }

    public string TcpIpAddress { get; set; }

    public ushort Port { get; set; }
}
