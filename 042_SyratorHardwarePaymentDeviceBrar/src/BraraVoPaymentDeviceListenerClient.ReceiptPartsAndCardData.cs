/*
 * Builds the receipt and print text for a BraraVo card payment and copies the device's transaction
 * response into the name/value pairs handed on for tender processing.
 * SetAdditionalDataForCreditCard is the entry point for response data: it first adds the general
 * and EMV fields, then resolves the card brand and tender kind through GetCardType and adds the
 * card details. GetEMVValues and GetCardEntryMethod turn raw device strings into readable values
 * along the way. PaymentInfo and GetDraftTextCopy produce receipt pieces, and Print sends finished
 * lines to the ordering print service.
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients;
using MediatR;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Interfaces;
using Pos.Loyalty.Core.Tasks;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// Listener client for BraraVo payment device.
    /// </summary>
    public partial class BraraVoPaymentDeviceListenerClient : PaymentDeviceListenerClient
    {
        /// <summary>
        /// The payment information.
        /// <param name="fill">The fill values.</param>
        /// <param name="response">The response.</param>
        /// <param name="order">The order.</param>
        /// </summary>
        private string PaymentInfo(dynamic fill, BraraVoTransResponse response, Order order)
        {
            // Total is subtotal plus tax and is used only in the approved-sale layout below.
            var total = order.SubTotal + order.Tax;

            // successful sale
            if (response.ResponseCode == "00000")
            {
                // fill is dynamic, so CurrencyName, TipAmount, TotalApprovedAmount and TipLines
                // are resolved at run time from whatever object the caller passes. The subtotal is
                // printed as is, while tax is forced to two decimals with F2. TipAmount is
                // appended directly after the total on the same line.
                var formattedInfo = $"SUB TOTAL                   {fill.CurrencyName}{order.SubTotal}\r\n" +
                                                $"TAX                         {fill.CurrencyName}{order.Tax:F2}\r\n" +
                                                "                    ____________________\r\n" +
                                                $"TOTAL AMOUNT                {fill.CurrencyName}{total}{fill.TipAmount}\r\n" +
                                                $"AUTHORIZED AMOUNT           {fill.CurrencyName}{fill.TotalApprovedAmount}\r\n" +
                                                $"                            {fill.TipLines}";

                return formattedInfo;
            }

            // Any response code other than "00000" gets this single line, centred to the receipt
            // width, instead of the amount breakdown.
            return StringHelper.PadCenter("** Transaction Failed **", RECEIPT_WIDTH, ' ');
        }

        /// <summary>
        /// Gets the draft text copy.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns></returns>
        protected string GetDraftTextCopy(int number)
        {
            // The four draft copy texts come from the credit printing options in settings.
            var creditOptions = Settings.Options.Printing.Credit;
            string result = null;

            // Only copy numbers 1 through 4 are mapped. Any other number leaves result null, and
            // the interpolation below then returns just the two padding spaces.
            switch (number)
            {
                case 1:
                    result = creditOptions.DraftTextCopy1;
                    break;
                case 2:
                    result = creditOptions.DraftTextCopy2;
                    break;
                case 3:
                    result = creditOptions.DraftTextCopy3;
                    break;
                case 4:
                    result = creditOptions.DraftTextCopy4;
                    break;
            }

            // Spaces on either side are intentional. Clientele seems to have a problem
            // centering strings that are are exactly 40 characters long.
            // Adding spaces resolves this.
            return $" {result} ";
        }

        protected virtual void Print(IList<string> printData)
        {
            // A new PrintTask is created for every call, and it is bound to the ordering print
            // service and the current client interface.
            var task = new PrintTask(_orderingPrintService, ClientInterface);

            task.Execute(printData);
        }

        /// <summary>
        /// Sets additional transaction data.
        /// </summary>
        /// <param name="additionalData">The additional data.</param>
        /// <param name="response">The response.</param>
        /// <param name="referenceNumber">The reference number.</param>
        private void SetAdditionalTransactionData(NameValuePairs additionalData, BraraVoTransResponse response, string referenceNumber = "")
        {
            // All card fields are read from the nested transaction detail record of the response.
            var transDetailData = response.TransDetailsData.TransDetailData;
            var emvValues = GetEMVValues(transDetailData.EMVData);
            // Falls back to "US" when settings, options, location or country is null. The country
            // only changes how chip entry is described in GetCardEntryMethod.
            var country = Settings?.Options?.Location?.Country ?? "US";

            // The local time field is filled from the response's GaldeNoTicketNum, not from a
            // clock value.
            additionalData.Add(PaymentDeviceField.LOCALTICKET_NUMBER.ToString(), transDetailData.TransactionIdentifier);
            additionalData.Add(PaymentDeviceField.LOCALTIME.ToString(), response.GaldeNoTicketNum);
            additionalData.Add(PaymentDeviceField.BATCH_NO.ToString(), response.BatchNumber);

            //For Tender Calculations
            additionalData.Add(PaymentDeviceField.AMOUNT.ToString(), transDetailData.TotalApprovedAmount);

            //Reference Number is for a Return Transaction
            additionalData.Add(PaymentDeviceField.REFERENCE_NUMBER.ToString(), referenceNumber);

            //ISO, AID tags
            additionalData.Add(PaymentDeviceField.LOCALDATE.ToString(), string.Empty);
            additionalData.Add(PaymentDeviceField.LOCALHOSTID.ToString(), string.Empty);
            // PST_ID receives the same reference number as REFERENCE_NUMBER, which is empty unless
            // a return passes one in.
            additionalData.Add(PaymentDeviceField.PST_ID.ToString(), referenceNumber);

            //EMV Tags
            additionalData.Add(PaymentDeviceField.ISO.ToString(), emvValues[PaymentDeviceField.ISO.ToString()]);
            // APP_ID and VISA_AID are not among the keys GetEMVValues pre-seeds, so they are read
            // with TryGetValue. They default to empty when the EMV data did not carry them.
            additionalData.Add(PaymentDeviceField.APP_ID.ToString(), emvValues.TryGetValue(PaymentDeviceField.APP_ID.ToString(), out var appId) ? appId : string.Empty);
            additionalData.Add(PaymentDeviceField.VISA_AID.ToString(), emvValues.TryGetValue(PaymentDeviceField.VISA_AID.ToString(), out var visaAid) ? visaAid : string.Empty);

            // The enum name APP_LABEL becomes "APP LABEL" here, the key GetEMVValues pre-seeds and
            // stores the tag under. Because that key is always present, the indexer on the next
            // line cannot miss.
            var appLabelKey = PaymentDeviceField.APP_LABEL.ToString().ToUpper().Replace("_", " ");
            additionalData.Add(PaymentDeviceField.APP_LABEL.ToString(), emvValues[appLabelKey]);
            additionalData.Add(PaymentDeviceField.AUTH_CODE.ToString(), transDetailData.ApprovalCode);
            additionalData.Add(PaymentDeviceField.CARD_HOLDER_NAME.ToString(), transDetailData.CustomerName);
            additionalData.Add(PaymentDeviceField.TERMINAL_ID.ToString(), response.POSID);
            additionalData.Add(PaymentDeviceField.DEVICE_ID.ToString(), response.CCTID);
            // The single-letter entry mode is turned into readable text, and the result depends on
            // the country.
            additionalData.Add(PaymentDeviceField.POS_TERMINAL_ENTRY_METHOD_CODE.ToString(), GetCardEntryMethod(transDetailData.CardEntryMode, country));
            additionalData.Add(PaymentDeviceField.SIGNATURE_VERIFIED__ON_SCREEN.ToString(), transDetailData.SignatureReceiptFlag);
        }

        private Dictionary<string, string> GetEMVValues(string emvData)
        {
            // Every expected tag is pre-seeded with an empty string. This lets callers index ISO,
            // APP LABEL, RESPDATE and RESPTIME directly even when the device omitted them.
            var result = new Dictionary<string, string>
            {
                {"AID", ""},
                {"TVR", ""},
                {"TSI", ""},
                {"IAD", ""},
                {"ARC", ""},
                {"ACI", ""},
                {"ISO", ""},
                {"APP LABEL", ""},
                {"RESPDATE",""},
                {"RESPTIME",""}
            };

            // With no EMV data, the response date and time are stamped from the local clock in
            // fixed invariant formats, and the other tags stay empty.
            if (string.IsNullOrWhiteSpace(emvData))
            {
                result["RESPDATE"] = System.DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                result["RESPTIME"] = System.DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
                return result;
            }

            // Entries are separated by the literal text "[FS]", and empty pieces between adjacent
            // separators are dropped.
            string[] emvValues = emvData.Split(new[] { "[FS]" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string emvValue in emvValues)
            {
                // Each entry has the form TAG~value, split on the tilde.
                string[] responseValues = emvValue.Split(new[] { "~" }, StringSplitOptions.None);
                // Tags are uppercased before storing. A tag that is already seeded is overwritten,
                // an unseeded one is added, and a repeated tag keeps its last value.
                result[responseValues[0].ToUpperInvariant()] = responseValues[1];
            }

            var respdate = result["RESPDATE"];
            var resptime = result["RESPTIME"];

            // Only an 8-character date and a 6-character time are reformatted; other lengths are
            // kept as received. For example, "12345678" becomes "12/34/5678" and "123456" becomes
            // "12:34:56".
            if (respdate.Length == 8 && resptime.Length == 6)
            {
                result["RESPDATE"] = respdate.Substring(0, 2) + "/" + respdate.Substring(2, 2) + "/" + respdate.Substring(4, 4);
                result["RESPTIME"] = resptime.Substring(0, 2) + ":" + resptime.Substring(2, 2) + ":" + resptime.Substring(4, 2);
            }

            return result;
        }

        private string GetCardEntryMethod(string cardEntryMode, string countryCode)
        {
            // A null or blank mode yields an empty string, the same as an unrecognised letter.
            if (string.IsNullOrWhiteSpace(cardEntryMode))
            {
                return "";
            }

            switch (cardEntryMode.ToUpperInvariant())
            {
                case "S":
                    return "Swipe Card";
                case "T":
                    return "NFC Entry";
                case "I":
                    // For chip insert, US locations get a descriptive label, while other countries
                    // get the short code "C".
                    return countryCode == "US" ? "Insert - ICC" : "C";
                case "B":
                    return "Barcode scan";
                case "K":
                    return "Keyed/Manual Card Entry";
                case "F":
                    return "Fallback";
                case "M":
                    return "Mobile";
                case "C":
                    return "Clientele KI/Check";
                case "P":
                    return "Processor Card Token";
                case "R":
                    return "Referred transaction Record";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Reads the device's three-letter card code (VIC, MCD, GCC, ...): the brand, and credit,
        /// debit or gift as the tender is chosen from it. An unknown code has no brand and no type.
        /// </summary>
        internal static void GetCardType(string cardTypeCode, out CardType cardType, out PaymentDevicePaymentType paymentDevicePaymentType, out PaymentType? paymentType)
        {
            // A null code becomes an empty string. Otherwise the code is trimmed and uppercased,
            // so " vic" is looked up as "VIC".
            var code = cardTypeCode?.Trim().ToUpperInvariant() ?? string.Empty;
            // The name comes from the credit code map first, then the debit map.
            if (!Syrator.TableService.Dto.PayAtTable.BraraVo.Constants.CardTypeCodes.CreditCardCodeToNames.TryGetValue(code, out var name) &&
                !Syrator.TableService.Dto.PayAtTable.BraraVo.Constants.CardTypeCodes.DebitCardCodeToNames.TryGetValue(code, out name))
            {
                // If neither map knows the code, JBC and JBD are rewritten to "JCB" and any other
                // code is used as it stands. For example, "JBC" yields "JCB" and then parses to
                // that CardType member if the enum has one.
                name = code == "JBC" || code == "JBD" ? "JCB" : code;
            }
            // A name that is not a CardType member leaves the brand as CardType.None.
            if (!Enum.TryParse(name, out cardType))
            {
                cardType = CardType.None;
            }

            // The tender kind is derived from the normalised three-letter code, not from the
            // resolved name. Any tender type other than credit, debit or gift maps to no payment
            // type.
            switch (GetTenderTypeFromCardType(code))
            {
                case Syrator.TableService.Dto.PayAtTable.Enums.TenderType.CreditCard:
                    paymentDevicePaymentType = PaymentDevicePaymentType.Credit;
                    paymentType = PaymentType.CreditCard;
                    break;
                case Syrator.TableService.Dto.PayAtTable.Enums.TenderType.DebitCard:
                    paymentDevicePaymentType = PaymentDevicePaymentType.Debit;
                    paymentType = PaymentType.Debit;
                    break;
                case Syrator.TableService.Dto.PayAtTable.Enums.TenderType.GiftCard:
                    paymentDevicePaymentType = PaymentDevicePaymentType.Gift;
                    paymentType = PaymentType.GiftCard;
                    break;
                default:
                    paymentDevicePaymentType = PaymentDevicePaymentType.None;
                    paymentType = null;
                    break;
            }
        }

        private void SetAdditionalDataForCreditCard(NameValuePairs additionalData, BraraVoTransResponse response, string referenceNumber = "")
        {
            // Adds the transaction and EMV fields first, then the card-specific fields, all into
            // the same collection.
            SetAdditionalTransactionData(additionalData, response, referenceNumber);
            SetAdditionalDataForLegacyCredit(additionalData, response);
        }

        private void SetAdditionalDataForLegacyCredit(NameValuePairs additionalData, BraraVoTransResponse response)
        {
            // Resolves brand, device payment type and payment type from the card type code the
            // device reported.
            GetCardType(response.TransDetailsData.TransDetailData.CardType, out var cardType, out var paymentDevicePaymentType, out var paymentType);

            additionalData.Add(PaymentDeviceField.PaymentCardType.ToString(), cardType.ToString());
            additionalData.Add(PaymentDeviceField.PaymentDevicePaymentType.ToString(), paymentDevicePaymentType.ToString());

            // The card number, approval code, customer name and expiry below go through
            // PaymentDevicePacker rather than being added directly.
            var transactionDetails = response.TransDetailsData.TransDetailData;

            //Add Account Number Details
            PaymentDevicePacker.SetAccountNumber(additionalData, transactionDetails.CardNumber);

            //Add Authorization Code
            PaymentDevicePacker.SetAuthorizationCode(additionalData, transactionDetails.ApprovalCode);

            //Add Cardholder Details
            PaymentDevicePacker.SetCardholder(additionalData, transactionDetails.CustomerName);

            // Add Expiration Details
            PaymentDevicePacker.SetExpirationDate(additionalData, transactionDetails.CardExpiryDate);

            //Add Card Type
            PaymentDevicePacker.SetCardType(additionalData, cardType);

            //Add Payment Type
            PaymentDevicePacker.SetPaymentType(additionalData, paymentType);
        }
    }
}
