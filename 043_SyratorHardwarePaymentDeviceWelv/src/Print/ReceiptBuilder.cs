/*
 * Builds the printable text of a transaction receipt from a dictionary of placeholder values.
 * GenerateTransactionReceipt picks the whole-receipt template for the receipt type, then renders
 * the header, payment info, tip lines and footer sections in turn. Each section's result is added
 * back into the same dictionary under a "_Value" key. The final template is rendered with that
 * enlarged dictionary, so the sections reach the receipt through those keys. The caller's
 * dictionary is changed in place, and the receipt type is held in a property shared by the steps.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.Enums;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Enums;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Models;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print
{
  internal class ReceiptBuilder : IReceiptBuilder
  {
    private readonly ITemplateProcessor _templateProcessor;
    private readonly IBraraVoTipLine _braraVoTipLine;
    private readonly ILogger _logger;
    private readonly ILoggerFactory _loggerFactory;
    /// <summary>
    /// Set at the start of each GenerateTransactionReceipt call and read by GetReceiptConfig and
    /// SetTipLines, so those must run after it.
    /// </summary>
    private ReceiptType ReceiptType { get; set; }

    public ReceiptBuilder(ILoggerFactory loggerFactory)
    {
      _loggerFactory = loggerFactory;
      _logger = loggerFactory.CreateLogger<ReceiptBuilder>();
      _templateProcessor = new TemplateProcessor(_loggerFactory);
      _braraVoTipLine = new BraraVoTipLine(_loggerFactory, _templateProcessor, null);
      
    }

    public string GenerateTransactionReceipt(ReceiptType receiptType, Dictionary<string, string> printTemplateData)
    {
      try
      {
        _logger.LogInformation($"{nameof(GenerateTransactionReceipt)}: For Receipt Type: {receiptType}");

        // An empty dictionary is rejected the same way as null, with an ArgumentNullException.
        if (printTemplateData == null || printTemplateData.Count <= 0)
        {
          throw new ArgumentNullException(nameof(printTemplateData));
        }

        ReceiptType = receiptType;
        var receiptConfig = GetReceiptConfig();
        // Each section step uses Dictionary.Add, so a dictionary that already holds a key such as
        // Header_Value, for example one passed in a second time, throws ArgumentException here.
        SetHeader(printTemplateData);
        SetPaymentInfo(printTemplateData);
        SetTipLines(printTemplateData);
        SetFooter(printTemplateData);

        return _templateProcessor.ProcessTemplate(receiptConfig.TemplateName, printTemplateData);
      }
      catch (Exception ex)
      {
        // Logged and rethrown unchanged, so callers still see the original exception.
        _logger.LogError(ex, $"{nameof(GenerateTransactionReceipt)} : {ex.Message}");
        throw;
      }
    }

    /// <summary>
    /// To Get the Receipt Config
    /// </summary>
    private ReceiptConfig GetReceiptConfig()
    {
      var receiptConfig = new ReceiptConfig();

      // A receipt type not listed leaves TemplateName at its enum default.
      switch (ReceiptType)
      {
        case ReceiptType.SALE:
          receiptConfig.TemplateName = TemplateName.SaleReceipt;
          break;

        case ReceiptType.VOID:
          receiptConfig.TemplateName = TemplateName.VoidReceipt;
          break;

        case ReceiptType.ADJUST:
          receiptConfig.TemplateName = TemplateName.AdjustReceipt;
          break;

        case ReceiptType.REFUND:
          receiptConfig.TemplateName = TemplateName.RefundReceipt;
          break;
      }

      return receiptConfig;
    }

    /// <summary>
    /// To Set Footer in TemplateData
    /// </summary>
    private void SetFooter(Dictionary<string, string> printTemplateData)
    {
      _logger.LogInformation($"{nameof(SetFooter)}: Calling Process Template for {TemplateName.Footer}");
      var footer = _templateProcessor.ProcessTemplate(TemplateName.Footer, printTemplateData);
      printTemplateData.Add("Footer_Value", footer);
    }

    /// <summary>
    /// To Set Header in TemplateData
    /// </summary>
    private void SetHeader(Dictionary<string, string> printTemplateData)
    {
      _logger.LogInformation($"{nameof(SetHeader)}: Calling Process Template for {TemplateName.Header}");
      var header = _templateProcessor.ProcessTemplate(TemplateName.Header, printTemplateData);
      printTemplateData.Add("Header_Value", header);
    }

    /// <summary>
    /// To Set PaymentInfo in TemplateData
    /// </summary>
    private void SetPaymentInfo(Dictionary<string, string> printTemplateData)
    {
      _logger.LogInformation($"{nameof(SetPaymentInfo)}: Calling Process Template for {TemplateName.PaymentInfo}");
      var paymentInfo = _templateProcessor.ProcessTemplate(TemplateName.PaymentInfo, printTemplateData);
      printTemplateData.Add("PaymentInfo_Value", paymentInfo);
    }

    /// <summary>
    /// To Set TipLines in TemplateData
    /// </summary>
    private void SetTipLines(Dictionary<string, string> printTemplateData)
    {
      var tipLine = string.Empty;
     
      // Only sale receipts get tip lines; every other type adds an empty TipLines_Value so its
      // placeholder still resolves to nothing.
      if (ReceiptType == ReceiptType.SALE)
      {
        tipLine = _braraVoTipLine.GenerateTipLine(printTemplateData);
      }
      
      printTemplateData.Add("TipLines_Value", tipLine);
    }
  }
}
