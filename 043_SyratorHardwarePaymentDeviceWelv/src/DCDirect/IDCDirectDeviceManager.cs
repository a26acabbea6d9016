/*
 * Device-management operations on a DCDirect device: pad reset, parameter download and discovery.
 */
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect
{
    internal interface IDCDirectDeviceManager
    {
        PaymentDeviceManagerResult EMVPadReset();
        PaymentDeviceManagerResult EmvParamDownload();
        PaymentDeviceManagerResult DeviceDiscovery();
    }
}
