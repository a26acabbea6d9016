/*
 * Builds and prints the customer credit-card receipt for a BraraVo payment-device transaction.
 * PrintReceipt first decides whether to print at all, looking at the response code, the
 * receipt-type setting and the signature ceiling. It then collects values from the device
 * response, its EMV data, the POS order and the printing settings into a dynamic bag. It works out
 * subtotal and surcharge figures for the non-cash adjustment and adds tip-prompt lines. Finally it
 * formats everything into a fixed-width text template and sends one printout per configured draft
 * copy.
 */
using Syrator;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Hardware.PaymentDevice.BraraVo.Enums;
using Syrator.Hardware.PaymentDevice.BraraVo.Helper;
using Pos;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using Payment.Common;
using Payment.Common.Services.NonCashAdjustment;
using CreditCardType = Syrator.Credit.CardType;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <inheritdoc cref="PaymentDeviceClient" />
    /// <inheritdoc cref="IAppleVASPaymentDevice" />
    public partial class BraraVoPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient, IAppleVASPaymentDevice, INonCashAdjustmentSettings, IRefundWithoutCardPaymentDevice, IPreAuthorizationSupportedDevice
    {
        #region Override methods

        /// <summary>
        /// Returns the formatted receipt text, or an empty string when nothing is printed or any
        /// step throws; nonCashAdjustmentAmount is shown as given unless the refund branch below
        /// replaces it.
        /// </summary>
        public string PrintReceipt(string receiptType, BraraVoTransRequest request, BraraVoTransResponse response,
            string orderId, decimal nonCashAdjustmentAmount = 0.00M, NameValuePairs additionalData = null)
        {
            // don't print anything if transaction didn't even take place!!!
            if (response == null || response.ResponseCode == "30001" || response.ResponseCode == "999999")
                return string.Empty;

            if (!IsReceiptPrintEnabled(receiptType)) return string.Empty;

            var transDetailData = response.TransDetailsData.TransDetailData;

            var creditCardOptionsSettings = _integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(Settings);
            // Skips the receipt when the ceiling setting applies and the approved amount is below
            // it. For example, with a ceiling of 25 and an approval of 10.00, 25 > 10 holds and
            // nothing is printed. If the amount doesn't parse, printing goes on.
            if (decimal.TryParse(transDetailData.TotalApprovedAmount, out decimal swipedAmount) &&
                    creditCardOptionsSettings.ApplyCeilingToSwipedCards &&
                    creditCardOptionsSettings.SignatureRequiredCeiling > swipedAmount)
            {
                return string.Empty;
            }

            // An ExpandoObject holds every receipt field, so later arithmetic on fill.SubTotal is
            // resolved at run time and needs the explicit decimal casts used further down.
            dynamic fill = new System.Dynamic.ExpandoObject();

            try
            {
                GetCardType(response.TransDetailsData.TransDetailData.CardType, out CreditCardType cardType, out PaymentDevicePaymentType type, out PaymentType? posCardType);
                var emvData = GetEMVValues(transDetailData.EMVData);

                string receiptContent = "";
                var countryCode = Settings?.Options?.Location?.Country ?? "US";

                fill.POSID = response.POSID;
                fill.CCTID = response.CCTID;
                fill.ReceiptType = receiptType;
                // When the card brand is Unknown, the payment-type name is printed instead.
                fill.CardType = cardType == CreditCardType.Unknown ? type.ToString() : cardType.ToString();
                fill.CardNum = transDetailData.CardNumber;
                fill.CardEntryMode = GetCardEntryMethod(transDetailData.CardEntryMode, countryCode);
                // Date, time and the AID/TVR/TSI/label lines come from the EMV dictionary by tag
                // name. Each EMV line carries its own trailing newline so the template can place
                // them back to back.
                fill.RespDate = emvData["RESPDATE"];
                fill.RespTime = emvData["RESPTIME"];
                fill.ReferenceNumber = request.ReferenceNumber;
                fill.TransactionIdentifier = orderId;
                fill.BatchNumber = response.BatchNumber;
                fill.GaldeNoTicketNum = response.GaldeNoTicketNum;
                fill.TransactionAmount = transDetailData.TransactionAmount;
                // A blank approved amount prints as "0.00" rather than leaving the field empty.
                fill.TotalApprovedAmount = string.IsNullOrWhiteSpace(transDetailData.TotalApprovedAmount) ? "0.00" : transDetailData.TotalApprovedAmount;
                fill.NonCashAdjustmentAmount = nonCashAdjustmentAmount;
                fill.TransactionResponseText = $"{transDetailData.TransactionResponseText} {transDetailData.ApprovalCode}";
                fill.AID = $"AID: {emvData["AID"]}{Environment.NewLine}";
                fill.TVR = $"TVR: {emvData["TVR"]}{Environment.NewLine}";
                fill.TSI = $"TSI: {emvData["TSI"]}{Environment.NewLine}";

                fill.ARC = $"ARC: {emvData["ARC"]}{Environment.NewLine}";
                fill.ARC = $"ACI: {emvData["ACI"]}{Environment.NewLine}";
                fill.ARC = $"ISO: {emvData["ISO"]}{Environment.NewLine}";

                fill.APP_LABEL = $"APP LABEL: {emvData["APP LABEL"]}{Environment.NewLine}";



                // Any country other than US gets a "Currency: CAD" line and a "CAD$" symbol; US
                // prints no currency line.
                if (countryCode.ToUpperInvariant() == "US")
                {
                    fill.Currency = "";
                    fill.CurrencyName = "$";
                }
                else
                {
                    fill.Currency = "Currency: CAD";
                    fill.CurrencyName = "CAD$";
                }

                // Only the exact text "0.00" counts as no tip; an empty result here later selects
                // the tip-prompt lines rather than the additional-tip lines.
                var TipAmount = transDetailData.TipAmount == "0.00" ? "" : transDetailData.TipAmount;

                fill.TipAmount = string.Format("{0}TIP AMOUNT                  {1}{2}",
                    Environment.NewLine, fill.CurrencyName, TipAmount, "");


                // A failed cast or a non-numeric orderId throws, and the catch at the end turns
                // that into an empty receipt.
                var clientInterface = ClientInterface as ClientInterface;
                var orderService = clientInterface.GetOrder(Convert.ToInt64(orderId), false);

                fill.NonCashAdjustmentName = GetNonCashAdjustmentName();
                fill.SubTotal = orderService.SubTotal;
                fill.Surcharge = 0;
                fill.TotalAmount = orderService.Total;
                fill.Tax = orderService.Tax;

                // When no undeleted non-cash-adjustment surcharge exists, the default element's
                // Value is null, which the next check tests.
                var optSet = new { nonCashSurcharge = clientInterface.Settings.Surcharges.FirstOrDefault(s => s.Value.Type == SurchargeType.NonCashAdjustment && !s.Value.IsDeleted) };

                // The adjustment branches run only when such a surcharge is configured, the
                // feature is enabled and the order carries at least one surcharge. Receipt types
                // are compared case-insensitively here.
                if ((optSet.nonCashSurcharge.Value != null) && IsNonCashAdjustmentEnabled && (orderService.Surcharges.Count > 0))
                {
                    decimal totalNonCashAdjustmentSurcharge = 0.0M;
                    if (receiptType?.ToLower() == ReceiptType.SALE.ToString().ToLower())
                    {
                        totalNonCashAdjustmentSurcharge = GetTotalNonCashAdjustmentSurcharge(orderService, optSet.nonCashSurcharge.Value.Id);
                        fill.SubTotal -= orderService.SurchargeTotal;
                        // Only the part of the surcharge total that is not the non-cash adjustment
                        // is shown as Surcharge. For example, a total of 5.00 with 3.00 non-cash
                        // gives 2.00.
                        fill.Surcharge = orderService.SurchargeTotal - totalNonCashAdjustmentSurcharge;
                    }
                    else if (receiptType?.ToLower() == ReceiptType.VOID.ToString().ToLower())
                    {
                        totalNonCashAdjustmentSurcharge = GetTotalNonCashAdjustmentSurcharge(orderService, optSet.nonCashSurcharge.Value.Id);
                        // On a void, the non-cash adjustment is taken out of both the subtotal and
                        // the total.
                        fill.SubTotal -= totalNonCashAdjustmentSurcharge;
                        fill.TotalAmount -= totalNonCashAdjustmentSurcharge;
                    }
                    else if (receiptType?.ToLower() == ReceiptType.REFUND.ToString().ToLower() && !IsRefundPayment(additionalData))
                    {
                        var surchargeAmount = orderService.Surcharges.FirstOrDefault(p => p.Id == optSet.nonCashSurcharge.Value.Id);
                        // The refund amount is the negated UserAmount, so subtracting it raises
                        // the subtotal. For example, UserAmount 3.00 gives -3.00 and the subtotal
                        // grows by 3.00.
                        fill.NonCashAdjustmentAmount = surchargeAmount != null ? -surchargeAmount.UserAmount : 0M;
                        fill.SubTotal -= fill.NonCashAdjustmentAmount;
                    }
                }
                else if (fill.ReceiptType == ReceiptType.SALE.ToString())
                {
                    fill.SubTotal -= orderService.SurchargeTotal;
                    fill.Surcharge = orderService.SurchargeTotal;
                }

                fill.EmployeeName = String.Empty;

                // For receipt type "SALE", the subtotal is recomputed as order subtotal minus
                // surcharge total, replacing what the branches above set; other types keep their
                // adjusted value.
                fill.SubTotal = fill.ReceiptType == ReceiptType.SALE.ToString() ? orderService.SubTotal - orderService.SurchargeTotal : fill.SubTotal;

                if (Settings?.Options?.Printing?.Credit?.ShowEmployeeName == true)
                {
                    // The employee is looked up by the order's owner id only when the printing
                    // setting asks for the name.
                    var employee = clientInterface.Settings.Employees.GetById(orderService.OwnerId);
                    fill.EmployeeName = employee.DisplayName;
                }

                fill.TipLines = string.Empty;

                // Tip lines are built only for the literal "SALE" receipt type. With no tip taken,
                // prompts depend on which of suggested tips and the tip line are enabled. With a
                // tip, only additional-tip lines can appear.
                if (receiptType == "SALE")
                {
                    var creditSettings = Settings?.Options?.Printing?.Credit;
                    var suggestedTipPercent1 = creditSettings?.SuggestedTipPercent1;
                    var suggestedTipPercent2 = creditSettings?.SuggestedTipPercent2;
                    var suggestedTipPercent3 = creditSettings?.SuggestedTipPercent3;

                    bool suggestTips = creditSettings?.SuggestTips == true;
                    bool showTipLine = creditSettings?.AddTipLine == true;

                    if (string.IsNullOrEmpty(TipAmount))
                    {
                        if (showTipLine == true && suggestTips == true)
                        {
                            // Both settings together use the combined prompt text, based on the
                            // adjusted subtotal.
                            fill.TipLines = GetTipPromptText((decimal)fill.SubTotal, fill, suggestedTipPercent1, suggestedTipPercent2, suggestedTipPercent3);
                        }
                        else if (suggestTips == true)
                        {
                            fill.TipLines = GetSuggestedTipLines((decimal)fill.SubTotal, fill, suggestedTipPercent1, suggestedTipPercent2, suggestedTipPercent3);
                        }
                        else if (showTipLine == true)
                        {
                            fill.TipLines = $"{Environment.NewLine}                     + Tip:  __________  {Environment.NewLine + Environment.NewLine}                      Total: __________  ";
                        }
                    }
                    else
                    {
                        if (suggestTips == true && creditSettings?.ShowAdditionalTipLine == true)
                        {
                            fill.TipLines = GetSuggestedAdditionalTipLines((decimal)fill.SubTotal, fill, suggestedTipPercent1, suggestedTipPercent2, suggestedTipPercent3);
                        }
                        else if (creditSettings?.ShowAdditionalTipLine == true)
                        {
                            fill.TipLines = $"{Environment.NewLine}          + Additional Tip:  __________  {Environment.NewLine + Environment.NewLine}                      Total: __________  ";
                        }
                    }
                }

                // The template expects nineteen arguments, {0} to {18}, in the order passed below.
                // The employee line {9} brings its own newline or is empty.
                const string RECEIPT_TEMPLATE = @"
{0}       

{1}             {2}
ENTRY METHOD: {3}
DATE: {4}   TIME: {5}

TRANS ID: {6}
BATCH #: {7}
REF #: {8}
{9}
{10}
{11}

{12}
{13}{14}{15}{16}

 X____________________________
             Signature

{17}
{18}

            ";

                // The receipt type and the closing lines are centered to RECEIPT_WIDTH. The card
                // number is masked only when present. The REF # slot receives GaldeNoTicketNum and
                // TRANS ID receives orderId.
                receiptContent = string.Format(RECEIPT_TEMPLATE, Syrator.StringHelper.PadCenter((string)fill.ReceiptType, RECEIPT_WIDTH, ' '), fill.CardType,
                        string.IsNullOrEmpty(fill?.CardNum) ? string.Empty : BraraVoPaymentHelper.ToMask((string)fill?.CardNum),
                        fill.CardEntryMode,
                        fill.RespDate,
                        fill.RespTime,
                        fill.TransactionIdentifier,
                        fill.BatchNumber,
                        fill.GaldeNoTicketNum,
                        (!string.IsNullOrEmpty(fill.EmployeeName) ? "EMPLOYEE: " + fill.EmployeeName + Environment.NewLine : string.Empty),
                        fill.Currency,
                        PaymentInfo(fill, response, orderService, additionalData),
                        fill.TransactionResponseText,
                        fill.AID,
                        fill.TVR,
                        fill.TSI,
                        fill.APP_LABEL,
                        Syrator.StringHelper.PadCenter("THANK YOU", RECEIPT_WIDTH, ' '),
                        Syrator.StringHelper.PadCenter("HAVE A NICE DAY!", RECEIPT_WIDTH, ' ')
                    );

                // The text is split into lines so each printed copy can have its draft label lines
                // appended.
                var printLines = receiptContent.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                // One printout is sent per draft copy, each followed by its copy label padded left
                // to 27 characters and wrapped to fit. With zero copies nothing prints, but the
                // text is still returned.
                for (int i = 1; i <= Settings.Options.Printing.Credit.DraftCopies; ++i)
                {
                    string draftTextCopy = GetDraftTextCopy(i);
                    List<string> lines = EnsureDraftLinesFitInWidth(draftTextCopy.PadLeft(27));
                    Print(printLines.Concat(lines).ToList());
                }

                return receiptContent;
            }
            catch (Exception)
            {
                // Any failure yields the same empty string as the skipped cases, so callers cannot
                // tell the two apart.
                return "";
            }
        }
        #endregion
    }
}
