/*
 * Maps a payment result to key-value print data, with one method per transaction type: sale, void,
 * refund and adjust.
 */
using Payment.Common;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces
{
    internal interface IPrintTransformation
    {
        Dictionary<string, string> SaleTransformation(PaymentDeviceBaseResult response);
        Dictionary<string, string> VoidTransformation(PaymentDeviceBaseResult response);
        Dictionary<string, string> RefundTransformation(PaymentDeviceBaseResult response);
        Dictionary<string, string> AdjustTransformation(PaymentDeviceBaseResult response);
    }
}
