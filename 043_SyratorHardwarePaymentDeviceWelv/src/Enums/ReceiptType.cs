/*
 * Receipt kinds, one per transaction type the print service formats.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Enums
{
    internal enum ReceiptType
    {
        SALE,
        VOID,
        REFUND,
        ADJUST
    }
}
