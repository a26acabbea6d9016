/*
 * Builds the tip section of a credit receipt as text from configuration and the receipt's print
 * model. GenerateTipLine picks a template based on whether a tip is already present and on the
 * AddTipLine, SuggestTips and ShowAdditionalTipLine settings. A helper then computes suggested tip
 * amounts from the subtotal, fills a value dictionary and has the template processor render the
 * chosen template. Settings are optional at construction and fall back to the global
 * ServiceProvider. When no setting combination matches, the result is an empty string.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.Extensions;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Enums;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Models;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Utility;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using System;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print
{
    /// <summary>
    /// This class generates tip line based on configuration
    /// </summary>
    internal class BraraVoTipLine : IBraraVoTipLine
    {
        private readonly ILogger _logger;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILocationSettings _settings;
        private readonly ITemplateProcessor _templateProcessor;
        /// <summary>
        /// Callers can pass locationSettings directly; when it is null, the instance registered
        /// with the global ServiceProvider is used.
        /// </summary>
        public BraraVoTipLine(ILoggerFactory loggerFactory, ITemplateProcessor templateProcessor, ILocationSettings locationSettings = null)
        {
            this._loggerFactory = loggerFactory;
            this._logger = loggerFactory.CreateLogger<BraraVoTipLine>();
            this._settings = locationSettings ?? Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILocationSettings>();
            this._templateProcessor = templateProcessor;
        }
        /// <summary>
        /// Generate Tip Line for Print
        /// </summary>
        /// <param name="printModel">PrintModel</param>
        /// <returns>Tip Line </returns>
        public string GenerateTipLine(Dictionary<string, string> printModel)
        {
            try
            {
                var suggestedTipTemplateReceipt = string.Empty;
                TemplateName? templateName = null;

                var printConfig = this._settings?.Options?.Printing?.Credit;
                // A missing or non-numeric TipAmount leaves tipAmountValue at 0, so it is treated
                // the same as no tip.
                var tipAmount = printModel.GetVal("TipAmount");
                decimal.TryParse(tipAmount, out var tipAmountValue);

                // With no tip yet, the combined tip-and-suggested template wins when both flags
                // are on. SuggestTips alone uses the suggested-tip template, and AddTipLine alone
                // uses the tip-and-total template without the percent text. With neither flag set,
                // the result is an empty string.
                if (tipAmountValue == 0)
                {
                    if (printConfig?.AddTipLine == true && printConfig?.SuggestTips == true)
                    {
                        templateName = TemplateName.TipAndSuggestedTipAndTotalLine;
                        suggestedTipTemplateReceipt = GenerateSuggestedTipTemplateReceipt(printModel, TemplateName.TipAndSuggestedTipAndTotalLine, true);
                    }
                    else if (printConfig?.SuggestTips == true)
                    {
                        templateName = TemplateName.SuggestedTipAndTotalLine;
                        suggestedTipTemplateReceipt = GenerateSuggestedTipTemplateReceipt(printModel, TemplateName.SuggestedTipAndTotalLine, true);
                    }
                    else if (printConfig?.AddTipLine == true)
                    {
                        templateName = TemplateName.TipAndTotalLine;
                        suggestedTipTemplateReceipt = GenerateSuggestedTipTemplateReceipt(printModel, TemplateName.TipAndTotalLine);
                    }
                }
                else // When Adjust Tip to add the Tip Line on receipt.
                {
                    // A nonzero tip picks an additional-tip template only when
                    // ShowAdditionalTipLine is on, with suggestions added when SuggestTips is also
                    // on. AddTipLine is not consulted on this path, and with ShowAdditionalTipLine
                    // off the result is empty.
                    if (printConfig?.SuggestTips == true && printConfig?.ShowAdditionalTipLine == true)
                    {
                        templateName = TemplateName.SuggestedTipAndAddtionalTipAndTotalLine;
                        suggestedTipTemplateReceipt = GenerateSuggestedTipTemplateReceipt(printModel, TemplateName.SuggestedTipAndAddtionalTipAndTotalLine, true);
                    }
                    else if (printConfig?.ShowAdditionalTipLine == true)
                    {
                        templateName = TemplateName.AdditionalTipAndTotalLine;
                        suggestedTipTemplateReceipt = GenerateSuggestedTipTemplateReceipt(printModel, TemplateName.AdditionalTipAndTotalLine);
                    }
                }
                _logger.LogInformation($"{nameof(GenerateTipLine)}: Template: {templateName} and Tip Lines generated");
                return suggestedTipTemplateReceipt;
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown unchanged, so template or parsing failures
                // still reach the caller.
                _logger.LogError(ex, $"{nameof(GenerateTipLine)} : {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// Suggested tips are always computed from the print model's SubTotal. When
        /// isSuggestedTipPercentIncluded is true, the SuggestedTipPercent template is rendered
        /// first and its text is added under SuggestedTipPercent_Value, so the outer template can
        /// embed it.
        /// </summary>
        private string GenerateSuggestedTipTemplateReceipt(Dictionary<string, string> printModel, TemplateName templateName, bool isSuggestedTipPercentIncluded = false)
        {
            var subTotalValue = printModel.GetVal("SubTotal");
            var suggestedTip = GenerateSuggestedTipValues(subTotalValue);
            var suggestedTipDict = GenerateSuggestedTipDict(suggestedTip, null);
            if (isSuggestedTipPercentIncluded)
            {
                var suggestedTipPercent = this._templateProcessor.ProcessTemplate(TemplateName.SuggestedTipPercent, suggestedTipDict);
                suggestedTipDict.Add("SuggestedTipPercent_Value", suggestedTipPercent);
            }
            _logger.LogInformation($"{nameof(GenerateSuggestedTipTemplateReceipt)}: Calling Process Template for {templateName}");
            return this._templateProcessor.ProcessTemplate(templateName, suggestedTipDict);
        }

        private SuggestedTipModel GenerateSuggestedTipValues(string totalApprovedAmount)
        {
            SuggestedTipModel suggestedTip = new SuggestedTipModel();
            var printConfig = this._settings?.Options?.Printing?.Credit;
            // A missing or non-numeric subtotal parses to 0, which makes every suggested tip 0.00.
            decimal.TryParse(totalApprovedAmount, out var totalAmount);
            suggestedTip.SuggestedTipPercent1 = printConfig?.SuggestedTipPercent1 != null ? (short?)printConfig.SuggestedTipPercent1 : null;
            suggestedTip.SuggestedTipPercent2 = printConfig?.SuggestedTipPercent2 != null ? (short?)printConfig.SuggestedTipPercent2 : null;
            suggestedTip.SuggestedTipPercent3 = printConfig?.SuggestedTipPercent3 != null ? (short?)printConfig.SuggestedTipPercent3 : null;
            // An unset percent is a null short?, and its text fails to parse, so that tip becomes
            // 0.00 while its percent key stays null. For example, percent 18 with subtotal 42.50
            // gives 0.18 × 42.50 = 7.65, formatted as 7.65. Percent 15 with subtotal 33.33 gives
            // 4.9995, which F2 rounds to 5.00.
            decimal.TryParse(suggestedTip.SuggestedTipPercent1.ToString(), out var suggestedTipPercentValue);
            suggestedTip.TipValue1 = ((suggestedTipPercentValue / 100) * totalAmount).ToString("F2");
            decimal.TryParse(suggestedTip.SuggestedTipPercent2.ToString(), out var suggestedTipPercentValue2);
            suggestedTip.TipValue2 = ((suggestedTipPercentValue2 / 100) * totalAmount).ToString("F2");
            decimal.TryParse(suggestedTip.SuggestedTipPercent3.ToString(), out var suggestedTipPercentValue3);
            suggestedTip.TipValue3 = ((suggestedTipPercentValue3 / 100) * totalAmount).ToString("F2");
            return suggestedTip;
        }

        /// <summary>
        /// Builds a new dictionary on each call. The percent entries hold the configured numbers as
        /// text, or null when unset, and each tip value passes through
        /// PrintUtility.AddCurrencyForReceipt. Keys here must not clash with
        /// SuggestedTipPercent_Value, which the caller adds afterwards with Add.
        /// </summary>
        private Dictionary<string, string> GenerateSuggestedTipDict(SuggestedTipModel suggestedTip, Dictionary<string, string> suggestedTipDict)
        {
            Dictionary<string, string> printModel = new Dictionary<string, string>
            {
                { "SuggestedTipPercent1_Value", suggestedTip.SuggestedTipPercent1?.ToString() },
                { "SuggestedTipPercent2_Value", suggestedTip.SuggestedTipPercent2?.ToString() },
                { "SuggestedTipPercent3_Value", suggestedTip.SuggestedTipPercent3?.ToString() },
                { "Tip1_Value", PrintUtility.AddCurrencyForReceipt(suggestedTip.TipValue1.ToString()) },
                { "Tip2_Value", PrintUtility.AddCurrencyForReceipt(suggestedTip.TipValue2.ToString()) },
                { "Tip3_Value", PrintUtility.AddCurrencyForReceipt(suggestedTip.TipValue3.ToString()) }
            };
            return printModel;
        }
    }
}
