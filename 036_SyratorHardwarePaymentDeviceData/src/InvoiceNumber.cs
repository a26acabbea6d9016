/*
 * Keeps an invoice counter as a DWORD under HKLM, opening the subkey and creating it if absent on
 * every get and set, so no registry handle is held between calls.
 */
using System;
using Microsoft.Win32;

namespace Syrator.Hardware.PaymentDevice.DatacapPdcx
{
    internal static class InvoiceNumber
    {
        private const string InvoiceNumberRegistryKeyName = "InvoiceNumber";
        private const string RegistrySubKey = @"SOFTWARE\Syrator\Hardware\PaymentDevice\DatacapPdcx";

        internal static uint Value
        {
            get
            {
                using (var subKey = Registry.LocalMachine.CreateSubKey(RegistrySubKey))
                {
                    return (uint)(int)subKey.GetValue(InvoiceNumberRegistryKeyName, 0); // default to 0 on first run.
                }
            }
            set
            {
                using (var subKey = Registry.LocalMachine.CreateSubKey(RegistrySubKey))
                {
                    // This kind is overkill ... but UInt32 wasn't accepted.
                    subKey.SetValue(InvoiceNumberRegistryKeyName, unchecked((int)value), RegistryValueKind.DWord);
                }
            }
        }
    }
}
