/*
 * Builds a card-payment signature receipt from a payment device transaction response, prints it,
 * and returns its text. PrintReceipt first decides whether a receipt is needed at all. It gathers
 * card, EMV, order, employee, table and tip data into a dynamic object, which helpers such as
 * PaymentInfo and the tip-line builders also receive. It then fills a fixed text template and
 * sends one print job per configured draft copy. Any failure inside the build is logged and turns
 * into an empty string, the same value returned when no receipt is due.
 */
using Syrator;
using Syrator.Credit;
using Syrator.Credit.Core;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients;
using Syrator.Hardware.PaymentDevice.BraraVo.Enums;
using Syrator.Hardware.PaymentDevice.BraraVo.Helper;
using Syrator.Hardware.PaymentDevice.BraraVo.Properties;
using Syrator.Integration.Notifications;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Xml.Schema;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    public partial class BraraVoPaymentDeviceListenerClient : PaymentDeviceListenerClient
    {
        /// <summary>
        /// Returns the formatted receipt body, or an empty string when no receipt is due or
        /// building it fails. The print jobs also carry a heading and a copy label, but these are
        /// not part of the returned text.
        /// </summary>
        public string PrintReceipt(string receiptType, BraraVoTransRequest request, BraraVoTransResponse response, string orderId)
        {
            // A null response, or either of these two response codes, yields no receipt. Nothing
            // is printed in that case.
            if (response == null || response.ResponseCode == "30001" || response.ResponseCode == "999999") return string.Empty;

            CreditCardOptionsSettings creditOptions = _integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(Settings);
            TransDetailData transDetail = response.TransDetailsData.TransDetailData;

            // Skips the receipt for small swiped amounts when the ceiling option is on. For
            // example, with a ceiling of 25 and an approved amount of 18.50, the method returns
            // empty. If the approved amount does not parse, this check is bypassed and a receipt
            // is built.
            if (decimal.TryParse(transDetail.TotalApprovedAmount, out decimal amount) && creditOptions.ApplyCeilingToSwipedCards &&
                creditOptions.SignatureRequiredCeiling > amount) return string.Empty;

            // Collects every receipt field by name. The same object is handed to PaymentInfo,
            // AddTipRow, AddTipOption and SuggestTipsOnly, so those helpers read the members set
            // here.
            dynamic msgObject = new ExpandoObject();

            try
            {
                GetCardType(response.TransDetailsData.TransDetailData.CardType, out CardType cardType,
                    out PaymentDevicePaymentType paymentDevicePaymentType,
                    out PaymentType? paymentType); //braraVo sometimes returns CCTYPE instead of CardType

                // The keys below are read with the dictionary indexer. If any key is missing, a
                // KeyNotFoundException is thrown, which the catch turns into an empty return.
                Dictionary<string, string> eMVValues = GetEMVValues(transDetail.EMVData);
                string orderPrintString = "";
                // The country falls back to "US" when the settings chain or any part of it is
                // null. It drives both the entry-method text and the currency labels.
                string country = Settings?.Options?.Location?.Country ?? "US";

                msgObject.POSID = response.POSID;
                msgObject.CCTID = response.CCTID;
                msgObject.ReceiptType = receiptType;
                msgObject.CardName = $"CARD NAME: {transDetail.CustomerName}";
                msgObject.CardType = cardType == CardType.None ? paymentDevicePaymentType.ToString() : cardType.ToString();
                msgObject.CardNum = transDetail.CardNumber;
                msgObject.CardEntryMode = GetCardEntryMethod(transDetail.CardEntryMode, country);
                msgObject.RespDate = eMVValues["RESPDATE"];
                msgObject.RespTime = eMVValues["RESPTIME"];
                msgObject.ReferenceNumber = request.ReferenceNumber;
                msgObject.TransactionIdentifier = orderId;
                msgObject.BatchNumber = response.BatchNumber;
                msgObject.GaldeNoTicketNum = response.GaldeNoTicketNum;

                msgObject.TransactionAmount = transDetail.TransactionAmount;
                // A blank approved amount prints as "0.00". The value is parsed again later for
                // the tip section.
                msgObject.TotalApprovedAmount = string.IsNullOrWhiteSpace(transDetail.TotalApprovedAmount)
                    ? "0.00"
                    : transDetail.TotalApprovedAmount;

                msgObject.TransactionResponseText = transDetail.TransactionResponseText + " " + transDetail.ApprovalCode;
                msgObject.AID = $"AID: {eMVValues["AID"]}{Environment.NewLine}";
                msgObject.TVR = $"TVR: {eMVValues["TVR"]}{Environment.NewLine}";
                msgObject.TSI = $"TSI: {eMVValues["TSI"]}{Environment.NewLine}";
                msgObject.ARC = $"ARC: {eMVValues["ARC"]}{Environment.NewLine}";
                msgObject.ARC = $"ACI: {eMVValues["ACI"]}{Environment.NewLine}";
                msgObject.ARC = $"ISO: {eMVValues["ISO"]}{Environment.NewLine}";
                msgObject.APP_LABEL = $"APP LABEL: {eMVValues["APP LABEL"]}{Environment.NewLine}";

                // Every country other than US, compared case-insensitively, gets the CAD currency
                // line and symbol.
                if (country.ToUpperInvariant() == "US")
                {
                    msgObject.Currency = "";
                    msgObject.CurrencyName = "$";
                }
                else
                {
                    msgObject.Currency = "Currency: CAD";
                    msgObject.CurrencyName = "CAD$";
                }

                // A tip of exactly "0.00" counts as no tip. That choice decides which tip-line
                // branch runs below.
                string tipAmount = transDetail.TipAmount == "0.00" ? "" : transDetail.TipAmount;
                msgObject.TipAmount = $"{Environment.NewLine}TIP AMOUNT                  {msgObject.CurrencyName}{tipAmount}";
                var client = ClientInterface;
                // orderId must be numeric. Convert.ToInt64 throws on other text, and the catch
                // then returns empty.
                var order = client.GetOrder(Convert.ToInt64(orderId), false);
                var table = client.Parties.GetById(order.PartyId);
                msgObject.EmployeeName = "";

                if (client.Settings.Options?.Printing?.Credit?.ShowEmployeeName == true)
                {
                    var employee = client.Settings.Employees.GetById(order.OwnerId);
                    msgObject.EmployeeName = employee.DisplayName;
                }

                msgObject.TableNumber = "";

                if (table != null && !string.IsNullOrEmpty(table.Name)) msgObject.TableNumber = table.Name;

                msgObject.TipLines = "";

                // Tip lines are built only for SALE receipts. With no tip, the choice depends on
                // AddTipLine and SuggestTips: both together use AddTipRow, suggestions alone use
                // SuggestTipsOnly, and a tip line alone gets blank Tip and Total lines. With a tip
                // present, ShowAdditionalTipLine picks additional-tip lines.
                if (receiptType == ReceiptType.SALE.ToString())
                {
                    CreditVoucherOptions creditReceiptSettings = Settings?.Options?.Printing?.Credit;

                    var suggestedTipPercent1 = creditReceiptSettings?.SuggestedTipPercent1;
                    var suggestedTipPercent2 = creditReceiptSettings?.SuggestedTipPercent2;
                    var suggestedTipPercent3 = creditReceiptSettings?.SuggestedTipPercent3;

                    if (string.IsNullOrEmpty(tipAmount))
                    {
                        decimal.TryParse(msgObject.TotalApprovedAmount.ToString(), out decimal total);

                        if (creditReceiptSettings?.AddTipLine == true && creditReceiptSettings?.SuggestTips == true)
                            msgObject.TipLines = AddTipRow(order.SubTotal, msgObject, creditReceiptSettings);
                        else if (creditReceiptSettings?.SuggestTips == true)
                            msgObject.TipLines = SuggestTipsOnly(order.SubTotal, msgObject, creditReceiptSettings);
                        else if (creditReceiptSettings?.AddTipLine == true)
                            msgObject.TipLines = $"{Environment.NewLine}                     + Tip:  __________  <br />" +
                                                 $"{Environment.NewLine}                      Total: __________  ";
                    }
                    else if (!string.IsNullOrEmpty(msgObject.TipAmount))
                    {
                        if (creditReceiptSettings?.SuggestTips == true && creditReceiptSettings?.ShowAdditionalTipLine == true)
                            msgObject.TipLines = AddTipOption(order.SubTotal, msgObject, creditReceiptSettings);
                        else if (creditReceiptSettings?.ShowAdditionalTipLine == true)
                            msgObject.TipLines = $"{Environment.NewLine}          + Additional Tip:  __________  <br />" +
                                                 $"{Environment.NewLine}                      Total: __________  ";
                    }
                }

                // Placeholders {0} to {20} map one-to-one onto the args array below. Its spacing
                // and blank lines are printed as they stand.
                var message =
                    @"                 

{0}       

{1}
{2}             {3}
ENTRY METHOD: {4}
DATE: {5}   TIME: {6}

TRANS ID: {7}
BATCH #: {8}
REF #: {9}
{10}
{11}<br/><br/>


{12}
{13}

{14}

{15}{16}{17}{18}

 X____________________________
             Signature

{19}
{20}

            ";
                // The array size must cover the highest placeholder. string.Format throws a
                // FormatException for an index beyond the array.
                var args = new object[21];
                args[0] = ((string)msgObject.ReceiptType).PadCenter(RECEIPT_WIDTH);
                args[1] = msgObject.CardName;
                args[2] = msgObject.CardType;
                // A non-empty card number is masked with ToMask before printing. An empty one
                // prints as nothing.
                args[3] = string.IsNullOrEmpty((string)msgObject.CardNum) ? string.Empty : $"{msgObject.CardNum}".ToMask();
                args[4] = msgObject.CardEntryMode;
                args[5] = msgObject.RespDate;
                args[6] = msgObject.RespTime;
                args[7] = msgObject.TransactionIdentifier;
                args[8] = msgObject.BatchNumber;
                args[9] = msgObject.GaldeNoTicketNum;
                args[10] = string.IsNullOrEmpty((string)msgObject.EmployeeName) ? string.Empty : $"EMPLOYEE: {msgObject.EmployeeName}";
                args[11] = string.IsNullOrEmpty((string)msgObject.TableNumber) ? string.Empty : $"TABLE NUMBER: {msgObject.TableNumber}";
                args[12] = msgObject.Currency;
                args[13] = PaymentInfo(msgObject, response, order);
                args[14] = msgObject.TransactionResponseText;
                args[15] = msgObject.AID;
                args[16] = msgObject.TVR;
                args[17] = msgObject.TSI;
                args[18] = msgObject.APP_LABEL;
                args[19] = "THANK YOU".PadCenter(RECEIPT_WIDTH);
                args[20] = "HAVE A NICE DAY!".PadCenter(RECEIPT_WIDTH);

                orderPrintString = string.Format(message, args);
                // The receipt is split back into lines because Print receives a list of lines
                // rather than one string.
                var printLines = orderPrintString.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

                // Captures printLines from the enclosing scope. Each copy gets the resource
                // heading and a blank line before the receipt, then a blank line and the copy
                // label after it.
                List<string> AnnotatePrintData(string tenderLines)
                {
                    var lines = new List<string>
                    {
                        Syrator.Hardware.PaymentDevice.BraraVo.Properties.Resources.TransactionReceipt,
                        string.Empty
                    };

                    lines.AddRange(printLines);
                    lines.Add(string.Empty); // spacing
                    lines.Add(tenderLines);

                    return lines;
                }

                // Copies are numbered from 1 to DraftCopies. If DraftCopies is zero or less,
                // nothing is printed, but the text is still returned.
                for (var i = 1; i <= Settings.Options.Printing.Credit.DraftCopies; i++)
                {
                    // Each copy label from GetDraftTextCopy is right-aligned within 27 characters.
                    // For example, a 10-character label gets 17 leading spaces.
                    var printData = AnnotatePrintData(GetDraftTextCopy(i).PadLeft(27));
                    Print(printData);
                }

                return orderPrintString;
            }
            catch (Exception ex)
            {
                // Every exception is logged and becomes an empty return, so callers cannot tell a
                // failed build from a receipt that was not due.
                _logger.LogError(ex, "Error during execution, " + ex.Message);
                return string.Empty;
            }
        }
    }
}
