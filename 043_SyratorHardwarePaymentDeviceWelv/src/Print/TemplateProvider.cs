/*
 * Maps each template name to its stored text in ReceiptTemplates, the only source
 * TemplateProcessor reads templates from. Thirteen names are mapped, covering sections, tip lines
 * and the four whole receipts.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Enums;
using Syrator.Hardware.PaymentDevice.WelvaVio.Properties;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print
{
  internal static class TemplateProvider
  {
    /// <summary>
    /// Returns the ReceiptTemplates string matching the name; section templates and full receipt
    /// templates are looked up the same way.
    /// </summary>
    public static string GetTemplate(TemplateName templateName)
    {
      switch (templateName)
      {
        case TemplateName.AdditionalTipAndTotalLine:
          return ReceiptTemplates.AdditionalTipAndTotalLine;
        case TemplateName.PaymentInfo:
          return ReceiptTemplates.PaymentInfo;
        case TemplateName.Footer:
          return ReceiptTemplates.Footer;
        case TemplateName.Header:
          return ReceiptTemplates.Header;
        case TemplateName.SaleReceipt:
          return ReceiptTemplates.SaleReceipt;
        case TemplateName.VoidReceipt:
          return ReceiptTemplates.VoidReceipt;
        case TemplateName.RefundReceipt:
          return ReceiptTemplates.RefundReceipt;
        case TemplateName.AdjustReceipt:
          return ReceiptTemplates.AdjustReceipt;
        case TemplateName.SuggestedTipPercent:
          return ReceiptTemplates.SuggestedTipPercent;
        case TemplateName.SuggestedTipAndAddtionalTipAndTotalLine:
          return ReceiptTemplates.SuggestedTipAndAddtionalTipAndTotalLine;
        case TemplateName.SuggestedTipAndTotalLine:
          return ReceiptTemplates.SuggestedTipAndTotalLine;
        case TemplateName.TipAndSuggestedTipAndTotalLine:
          return ReceiptTemplates.TipAndSuggestedTipAndTotalLine;
        case TemplateName.TipAndTotalLine:
          return ReceiptTemplates.TipAndTotalLine;
        // Names without a case return an empty string, which ProcessTemplate logs as an error and
        // turns into empty output rather than throwing.
        default:
          return string.Empty;
      }
    }
  }
}
