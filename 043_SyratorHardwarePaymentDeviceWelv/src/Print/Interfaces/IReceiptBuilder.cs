/*
 * Renders receipt text for a receipt type from key-value template data.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.Enums;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces
{
    internal interface IReceiptBuilder
    {
        string GenerateTransactionReceipt(ReceiptType receiptType, Dictionary<string, string> printTemplateData);
    }
}
