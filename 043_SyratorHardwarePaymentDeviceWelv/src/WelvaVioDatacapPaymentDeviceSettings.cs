/*
 * Datacap provider settings: the base device settings plus merchant id, terminal id and port, read
 * by the factory when DCDirect is selected.
 */
using Syrator.Security;
using Syrator.Services;
using Syrator.Settings;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Core;
using Pos.Windows;
using Pos.Windows.Interfaces;

namespace Syrator.Hardware.PaymentDevice.WelvaVio
{
    public class WelvaVioDatacapPaymentDeviceSettings : WelvaVioPaymentDeviceSettings
    {
        public string MerchantId { get; set; }
        public string TerminalId { get; set; }
        public ushort Port { get; set; }
    }
}
