/*
 * Turns a payment result into receipt text for the given receipt type.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.Enums;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces
{
    internal interface IBraraVoPrintService
    {
        string ProcessReceipt(ReceiptType receiptType, PaymentDeviceBaseResult response);
    }
}
