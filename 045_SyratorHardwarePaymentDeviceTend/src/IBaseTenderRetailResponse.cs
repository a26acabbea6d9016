/*
 * Defines the fields a Tender Retail response exposes: status value, invoice, card input method,
 * display and receipt text, and draft data.
 */
using Syrator.Hardware.PaymentDevice.Core;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    internal interface IBaseTenderRetailResponse
    {
        string CardInputMethod { get; set; }
        string DisplayMessage { get; set; }
        List<DraftData> DraftContents { get; set; }
        string Invoice { get; set; }
        string ReceiptMessage { get; set; }
        string StatusValue { get; set; }
    }
}
