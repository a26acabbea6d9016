/*
 * Builds a receipt tip line from key-value print model data.
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces
{
    internal interface IBraraVoTipLine
    {
        string GenerateTipLine(Dictionary<string, string> printModel);
    }
}
