using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ADSDKFuelDispenser;
using Syrator.Core.Logging;
using Syrator.Hardware.PaymentDevice.Core;
using Enums.NET;
using IxriNor;
using Payment.Common.Services.DeviceClient;
using Payment.Common.Services.NonCashAdjustment;
using Pos.State;
using Pos.Windows.Interfaces;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    public partial class BraraVoPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient, IAppleVASPaymentDevice, INonCashAdjustmentSettings, IRefundWithoutCardPaymentDevice<BraraVoPaymentDeviceConfig>, IPreAuthorizationSupportedDevice<BraraVoPaymentDeviceConfig>
    {
    }
}
