/*
 * Names of receipt templates: whole receipts per transaction type, shared sections, and tip-line
 * variants that combine tip, suggested tips, additional tip and total.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Enums
{
    internal enum TemplateName
    {
        AdditionalTipAndTotalLine,
        PaymentInfo,
        Footer,
        Header,
        SaleReceipt,
        VoidReceipt,
        RefundReceipt,
        AdjustReceipt,
        SuggestedTipPercent,
        SuggestedTipAndAddtionalTipAndTotalLine,
        SuggestedTipAndTotalLine,
        TipAndSuggestedTipAndTotalLine,
        TipAndTotalLine
    }

}
