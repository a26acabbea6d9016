/*
 * Printing contract; SendPrint takes a list of text lines and returns a bool.
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces
{
    public interface IPrinterHelperSdk
    {
        bool SendPrint(List<string> lines);
    }
}
