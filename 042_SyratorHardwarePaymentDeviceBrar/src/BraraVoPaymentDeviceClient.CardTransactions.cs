/*
 * Implements the card-transaction half of the BraraVo payment device client: sale, refund, void,
 * and the stubbed batch and registration calls. Each operation builds a BraraVo request from the
 * current terminal id and the order data, sends it through the BraraVoPaymentDevice, prints a
 * receipt, and maps the device response into a result. The result's name/value bag is filled by
 * the SetAdditionalData helpers. Sales also handle several special cases: a gift card swiped for a
 * credit sale, post-authorization of a captured pre-auth, EBT card mismatches and tax exemption,
 * and offline-stored approvals. Refunds without a card may patch card details into the device
 * response from the original order payment before that bag is built.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo {
    using Syrator.Hardware.PaymentDevice.Core;
    using Syrator.Hardware.PaymentDevice.Core.Interfaces;
    using Syrator.Hardware.PaymentDevice.Core.Structures.Enums;
    using Syrator.Credit;
    using Payment.Common.Services.NonCashAdjustment;
    using Syrator.Hardware.PaymentDevice.BraraVo.Cache;
    using Syrator.Hardware.PaymentDevice.BraraVo.Enums;
    using Syrator.Hardware.PaymentDevice.BraraVo.Request;
    using System.Linq;
    using Payment.Common;
    using Pos.State;
    using System.Drawing;
    using Polly.CircuitBreaker;
    using Polly;
    using Payment.Common.Models;
    using static Syrator.Hardware.PaymentDevice.BraraVo.BraraVoPaymentDevice;
    using Pos;
    using Pos.Settings;
    using Pos.State.Ordering;
    using Pos.Windows.Common;
    using Pos.Windows;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Pos.Utilities;
    using ADSDK;
    using Syrator.TableService.Dto;
    using Newtonsoft.Json;
    using Syrator;
    using PreAuthStatus = Syrator.Hardware.PaymentDevice.Core.Structures.Enums.PreAuthStatus;
    using System.Windows;
    using Microsoft.Extensions.Logging;

    public partial class BraraVoPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient, IAppleVASPaymentDevice, INonCashAdjustmentSettings, IRefundWithoutCardPaymentDevice, IPreAuthorizationSupportedDevice {
        /// <summary>
        /// Returns the upper-cased name of the first surcharge that is a non-cash adjustment and
        /// not deleted, or null when there are no surcharges or none matches.
        /// </summary>
        private string GetNonCashAdjustmentName() {
            var manualCardSurcharge = (this.ClientInterface as ClientInterface).Surcharges;
            return manualCardSurcharge?.FirstOrDefault(s => s.Value.Type == SurchargeType.NonCashAdjustment && !s.Value.IsDeleted).Value?.Name?.ToUpper();
        }
        /// <summary>
        /// Builds the suggested-tip lines appended to a receipt, using the three configured
        /// percentages applied to the approved amount. A missing percentage turns into an empty
        /// string, fails TryParse and so counts as 0. For example, 18% of 50.00 gives "18% Tip =
        /// $9.00".
        /// </summary>
        private string generateSuggestedTip(decimal totalApprovedAmount) {
            int? Suggested1 = Settings?.Options?.Printing?.Credit?.SuggestedTipPercent1;
            int? Suggested2 = Settings?.Options?.Printing?.Credit?.SuggestedTipPercent2;
            int? Suggested3 = Settings?.Options?.Printing?.Credit?.SuggestedTipPercent3;
            decimal.TryParse(Suggested1.ToString(), out decimal sugg1);
            string strSugg1 = ((sugg1 / 100) * totalApprovedAmount).ToString("F2");
            decimal.TryParse(Suggested2.ToString(), out decimal sugg2);
            string strSugg2 = ((sugg2 / 100) * totalApprovedAmount).ToString("F2");
            decimal.TryParse(Suggested3.ToString(), out decimal sugg3);
            string strSugg3 = ((sugg3 / 100) * totalApprovedAmount).ToString("F2");
            // Starts with a blank spacer line, then prints one right-indented line per percentage.
            // An unset percentage prints as "% Tip = $0.00".
            return Environment.NewLine + " " + Environment.NewLine +
                $"                       {Suggested1}% Tip = ${strSugg1}" + Environment.NewLine +
                $"                       {Suggested2}% Tip = ${strSugg2}" + Environment.NewLine +
                $"                       {Suggested3}% Tip = ${strSugg3}";
        }
        /// <summary>
        /// Refunds through the device. When refund-without-card is supported, it tries to build the
        /// request from the order's original transaction; otherwise it sends a plain refund by
        /// amount and order reference. A receipt is printed whether the device approves or
        /// declines.
        /// </summary>
        public override PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request) {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDevice, nameof(request.PaymentDevice));

            var device = (BraraVoPaymentDevice)request.PaymentDevice;
            string orderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);
            string origTransactionId = string.Empty;

            BraraVoRefundRequest refundReq = null;
            if (IsRefundWithoutCardSupported) {
                // May return null, and it fills origTransactionId only when it finds the original
                // transaction. A null request falls through to the plain amount-based refund
                // below.
                refundReq = CreateRefundRequestForRefundWithoutCard(orderId, out origTransactionId);
            }

            if (refundReq == null) {
                refundReq = new BraraVoRefundRequest {
                    POSID = this.ClientInterface.CurrentTerminalId.ToString(),
                    CCTID = this.ClientInterface.CurrentTerminalId.ToString(),
                    APPID = "1",
                    TransAmountDetails_TransactionTotal = request.Amount,
                    ReferenceNumber = GetOrderId(orderId),
                };
            }

            var response = device.Refund(refundReq);
            decimal.TryParse(response.TransDetailsData?.TransDetailData?.TipAmount, out decimal tipAmount);
            decimal.TryParse(response.TransDetailsData?.TransDetailData?.TransactionAmount, out decimal refundedAmount);

            // Must run before SetAdditionalDataForCreditCard, because it can write the card type
            // and card number into the response that the additional data is then built from.
            SetOfflineRefundCardType(response, orderId, origTransactionId);
            var additionalData = new Syrator.NameValuePairs();
            SetAdditionalDataForCreditCard(additionalData, response, refundReq.ReferenceNumber, origTransactionId, PreAuthStatus.None, orderId);
            var resultCode = PaymentDeviceResultCode.Success;

            // Printed before the response code is checked, so a declined refund still produces a
            // receipt. The non-cash adjustment is passed as zero for refunds.
            PrintReceipt("REFUND", refundReq, response, orderId, 0.00M, additionalData);

            // The response code "00000" is the only one treated as success. Any other code returns
            // the device's response text as the failure message, while still carrying the
            // additional data.
            if (response.ResponseCode != "00000") {
                resultCode = PaymentDeviceResultCode.Failed;
                return new PaymentDeviceRefundResult(resultCode, response.ResponseText, additionalData);
            }
            return new PaymentDeviceRefundResult(resultCode, refundedAmount, additionalData);
        }

        /// <summary>
        /// For an offline-stored refund-without-card whose device response has an unknown card
        /// type, copies the full card type, and the card number if it is blank, from the order
        /// payment whose TransactionId matches the original transaction id.
        /// </summary>
        private void SetOfflineRefundCardType(BraraVoTransResponse response, string orderId, string origTransactionId) {
            if (response == null || !IsRefundWithoutCardSupported || string.IsNullOrWhiteSpace(origTransactionId)) {
                return;
            }

            string responseText = response?.TransDetailsData?.TransDetailData?.TransactionResponseText;
            string approvalCode = response?.TransDetailsData?.TransDetailData?.ApprovalCode;
            string ticket = response?.GaldeNoTicketNum;

            // An offline-stored refund is recognized either by the stored response text or by an
            // approval code starting with "O" (which also covers "OL"). A null approval code
            // counts as not offline unless the response text already matched.
            if (responseText != OFFLINE_REFUND_STORED && !(approvalCode?.StartsWith("OL") ?? false) && !(approvalCode?.StartsWith("O") ?? false)) {
                return;
            }

            // Only the CardType output matters here; the payment-type outputs are discarded.
            GetCardType(response.TransDetailsData.TransDetailData.CardType, out CardType cardType, out PaymentDevicePaymentType paymentDevicePaymentType, out PaymentType? paymentType);
                       
            if (cardType == CardType.Unknown) {
                // Loads the order by its numeric id and looks for the payment that recorded the
                // original transaction id. If none is found, the card type is overwritten with
                // null.
                var origPayment = (this.ClientInterface as ClientInterface)
                    .GetOrder(Convert.ToInt64(orderId), false)
                    ?.Payments
                    ?.FirstOrDefault(payment => payment?.AdditionalData?.GetValue(PaymentDeviceField.TransactionId.ToString()) == origTransactionId);

                string origCardTypeStr = origPayment?.AdditionalData?.GetValue(PaymentDeviceField.FullCardType.ToString());
                response.TransDetailsData.TransDetailData.CardType = origCardTypeStr;

                if (string.IsNullOrWhiteSpace(response?.TransDetailsData?.TransDetailData?.CardNumber)) {
                    string origCardNumber = origPayment?.AdditionalData.GetAccountNumber();
                    response.TransDetailsData.TransDetailData.CardNumber = origCardNumber;
                }
            }
        }

        /// <summary>
        /// Shows the message box on the WPF dispatcher thread, since this client can run off the UI
        /// thread. It is virtual so it can be replaced.
        /// </summary>
        protected virtual void ShowMessageDialog(string message) {
            Pos.Windows.Common.MessageBox _messageBox = new Pos.Windows.Common.MessageBox();
            Application.Current.Dispatcher.Invoke(() => _messageBox.Show(message));
        }

        /// <summary>
        /// Virtual wrapper around the static current-order lookup, so Sale can be given a different
        /// order source.
        /// </summary>
        protected virtual Order GetCurrentOrder() {
            return OrderController.GetCurrent();
        }

        /// <summary>
        /// Runs a sale on the device. A zero amount only closes the pending transaction. A
        /// post-auth reuses the pre-auth's ticket and transaction id. A gift card used in place of
        /// a credit card is voided in the background and the sale fails. Any other response is
        /// mapped to success or failure after the receipt prints.
        /// </summary>
        public override PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request) {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDevice, nameof(request.PaymentDevice));

            var paymentDevice = (BraraVoPaymentDevice)request.PaymentDevice;
            var orderIdString = PaymentDevicePacker.GetOrderId(request.AdditionalData);
            // The current order supplies the subtotal sent as the EBT amount and the pre-auth
            // state. It is dereferenced without a null check when the request is built.
            Order order = GetCurrentOrder();

            var cardToken = GetValue<string>(request.AdditionalData, PaymentDeviceField.Token);
            var ebtCardType = GetValue<string>(request.AdditionalData, PaymentDeviceField.CardType);
            var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);

            // A zero-amount sale sends a close-transaction request with an empty original ticket
            // instead of a sale, and reports success with zero amount and zero tip.
            if (request.Amount == 0) {
                var closeReq = new BraraVoCloseTransactionRequest {
                    POSID = this.ClientInterface.CurrentTerminalId.ToString(),
                    CCTID = this.ClientInterface.CurrentTerminalId.ToString(),
                    APPID = "1",
                    CloseReasonCode = "00000",
                    OrigGaldeNoTicketNum = string.Empty,
                    ECOMMInfo = new ECOMMInfo() {
                        MerchantIdentifier = string.Empty,
                        StoreId = string.Empty,
                        TerminalId = string.Empty
                    }
                };

                paymentDevice.CloseTransaction(closeReq);

                return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Success, 0.00m, 0.00m);
            }

            // The full order subtotal is sent as the EBT amount on every sale. The card type is
            // "EBF", "EBC" or empty, depending on the requested payment method.
            var saleReq = new BraraVoTransRequest {
                POSID = this.ClientInterface.CurrentTerminalId.ToString(),
                CCTID = this.ClientInterface.CurrentTerminalId.ToString(),
                APPID = "1",
                TransAmountDetails_TransactionTotal = request.Amount,
                ReferenceNumber = GetOrderId(orderIdString),
                TransAmountDetails_EBTAmount = order.SubTotal,
                CardType = GetEBTCardType(ebtCardType)
            };

            // A post-auth is detected when the order is marked PreAuthCaptured. The first payment
            // flagged as a pre-auth transaction supplies the original ticket and transaction id
            // the device needs to complete the capture.
            bool isPostAuth = order?.AdditionalData?.GetValue("PreAuthStatus") ==PreAuthStatus.PreAuthCaptured.ToString();
            if (isPostAuth) {
                var payment = order.Payments.FirstOrDefault(p => PaymentDevicePacker.GetIsPreAuthTransaction(p.AdditionalData));
                saleReq.TransactionType = PostAuthTransactionType;
                saleReq.OrigGaldeNoTicketNum = GetValue(payment.AdditionalData, PaymentDeviceField.PaymentDeviceTicket);
                saleReq.OrigTransactionIdentifier = GetValue(payment.AdditionalData, PaymentDeviceField.TransactionId);
            }

            if (cardToken != null) {
                saleReq.CardToken = cardToken;
            }

            if (paymentType != null) {
                saleReq.PaymentType = paymentType;
            }

            var response = paymentDevice.Sale(saleReq);
            // A gift card presented for a credit sale always fails the sale. If the device already
            // approved it, the charge is reversed in the background.
            if (IsGiftCardSale(response)) {
                if (IsSuccessfulSale(response)) {
                    decimal.TryParse(response.TransDetailsData.TransDetailData.TipAmount, out decimal tipAmt);
                    // The void has to cover the tip the customer may have added on the device. For
                    // example, a 20.00 sale with a 3.00 tip is voided for 23.00.
                    decimal transTotal = request.Amount + tipAmt;
                    var voidReq = new BraraVoVoidRequest {
                        POSID = this.ClientInterface.CurrentTerminalId.ToString(),
                        CCTID = this.ClientInterface.CurrentTerminalId.ToString(),
                        APPID = "1",
                        TransAmountDetails_TransactionTotal = transTotal,
                        OrigGaldeNoTicketNum = response.GaldeNoTicketNum,
                    };

                    // Runs in the background so the failed result returns right away. The task
                    // waits for the device's current request to close, then another 2 seconds,
                    // before voiding. A failed void is only logged.
                    Task.Factory.StartNew(() => {
                        paymentDevice.WaitForLastRequestToClose();
                        Thread.Sleep(2000);
                        BraraVoTransResponse voidResponse = paymentDevice.Void(voidReq);

                        if (voidResponse.ResponseCode != "00000") {
                            paymentDevice.Logger?.LogError("Error voiding GC swipe for CC sale. Response (" + voidResponse.ResponseCode + "): " + voidResponse.ResponseText);
                        }
                    }, TaskCreationOptions.PreferFairness);
                }

                return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Failed, "Gift card swiped for credit card transaction. Please re-run transaction");
            }

            decimal.TryParse(response.TransDetailsData?.TransDetailData?.TipAmount, out decimal tipAmount);
            decimal.TryParse(response.TransDetailsData?.TransDetailData?.TransactionAmount, out decimal totalApprovedAmount);

            var additionalData = new Syrator.NameValuePairs();
            // Records PostAuthExecuted for a post-auth, so the payment is flagged as such in the
            // additional data.
            SetAdditionalDataForCreditCard(additionalData, response, saleReq.ReferenceNumber, "", isPostAuth ? PreAuthStatus.PostAuthExecuted : PreAuthStatus.None);

            string cardType = ExtractCardType(response);

            // Warns only when the expected method was EBT Food or EBT Cash and the card actually
            // used is the other EBT type. A non-EBT sale where the customer picks EBT produces no
            // dialog, because the expected code is empty. The sale result itself is not changed by
            // this check.
            string OriginalSelectedCard = GetEBTCardType(ebtCardType);
            if(!string.IsNullOrEmpty(GetEBTHumanReadable(cardType)) && cardType != OriginalSelectedCard) {
                if(OriginalSelectedCard == "EBF" || OriginalSelectedCard == "EBC") {
                    ShowMessageDialog($"The customer has selected '{GetEBTHumanReadable(cardType)}'" +
                        $" but the Point of Sale was expecting '{GetEBTHumanReadable(OriginalSelectedCard)}'." +
                        $" The transaction must be manually voided and run again with the correct payment method.");
                }
            }
            
            // An approved-or-not EBT Food response marks the whole order tax exempt; Void clears
            // the flag again.
            if (IsEBTFoodSale(response)) {
                PosWindowsClient.ClientInterface.SetTaxExempt(order.Id, true, null);
            }
            var resultCode = PaymentDeviceResultCode.Success;
            // Read from the request only so the receipt can show it; it does not change the amount
            // sent to the device.
            decimal nonCashAdjustmentAmount = PaymentDevicePacker.GetNonCashAdjustmentAmount(request.AdditionalData);
           
            PrintReceipt("SALE", saleReq, response, orderIdString, nonCashAdjustmentAmount);
            // Receipts are printed before this check, so declines get a receipt too. The failure
            // text comes from GetFailureMessage instead of the raw response text.
            if (response.ResponseCode != "00000") {
                resultCode = PaymentDeviceResultCode.Failed;

                string msg = GetFailureMessage(response);

                return new PaymentDeviceSaleResult(resultCode, msg, additionalData);
            }

            // When the device stored the sale offline, the current device status is attached so
            // callers can tell the approval is not yet online.
            if (response.ResponseText == OFFLINE_SALE_STORED) {
                PaymentDeviceStatus paymentDeviceStatus = new PaymentDeviceStatus();
                var status = paymentDeviceStatus.GetPaymentDeviceStatus();
                additionalData.Add(PaymentDeviceField.PaymentDeviceStatus.ToString(), status.ToString());
            }

            // The approved amount and tip come from the device's string fields; a value that fails
            // to parse becomes 0.
            return new PaymentDeviceSaleResult(resultCode, totalApprovedAmount, tipAmount, additionalData);
        }

        private bool IsEBTFoodSale(BraraVoTransResponse saleResponse) {
            return ExtractCardType(saleResponse) == "EBF";
        }

        /// <summary>
        /// Normalizes the device's card type to trimmed upper case, so " ebf" compares equal to
        /// "EBF". A missing type gives an empty string.
        /// </summary>
        private string ExtractCardType(BraraVoTransResponse saleResponse) {
            return saleResponse?.TransDetailsData?.TransDetailData?.CardType?.ToUpperInvariant().Trim() ?? "";
        }

        /// <summary>
        /// Maps the POS payment-method name to the device's EBT card code. Every other method maps
        /// to an empty string, which leaves the card type blank on the sale request.
        /// </summary>
        private string GetEBTCardType(string paymentMethod) {
            switch (paymentMethod) {
                case "EBTFood":
                    return "EBF";
                case "EBTCash":
                    return "EBC";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Accepts either the POS method name or the device code, and returns an empty string for
        /// anything that is not EBT. Sale uses that empty result to skip the mismatch dialog.
        /// </summary>
        private string GetEBTHumanReadable(string paymentMethod) {
            switch (paymentMethod) {
                case "EBTFood":
                case "EBF":
                    return "EBT Food";
                case "EBTCash":
                case "EBC":
                    return "EBT Cash";
                default:                    
                    return string.Empty;
            }
        }

        /// <summary>
        /// Copies the text the customer typed on the device into the bag, along with the device's
        /// response code and text.
        /// </summary>
        private void SetAdditionalDataForInputResponse(Syrator.NameValuePairs additionalData, BraraVoGetUserInputResponse response) {
            if (additionalData == null) {
                additionalData = new Syrator.NameValuePairs();
            }

            additionalData.Add(PaymentDeviceField.EntryValue.ToString(), response.InputData);
            additionalData.Add(PaymentDeviceField.ResponseCode.ToString(), response.ResponseCode);
            additionalData.Add(PaymentDeviceField.ResponseText.ToString(), response.ResponseText);
        }

        /// <summary>
        /// Copies the card token and the loyalty token from a card-BIN read into the bag. The
        /// loyalty number is an empty string when the device returned no loyalty pass data.
        /// </summary>
        private void SetAdditionalDataForInputResponse(Syrator.NameValuePairs additionalData, BraraVoGetCardBINResponse response) {
            if (additionalData == null) {
                additionalData = new Syrator.NameValuePairs();
            }

            string loyaltyCardNo = "";
            if (response.LoyaltyPassData != null) {
                loyaltyCardNo = response.LoyaltyPassData.LoyaltyToken;
            }

            additionalData.Add(PaymentDeviceField.LoyaltyCardNumber.ToString(), loyaltyCardNo);
            additionalData.Add(PaymentDeviceField.Token.ToString(), response.CardToken);
            additionalData.Add(PaymentDeviceField.ResponseCode.ToString(), response.ResponseCode);
            additionalData.Add(PaymentDeviceField.ResponseText.ToString(), response.ResponseText);
        }

        /// <summary>
        /// Adds the fields common to every transaction type: identifiers, ticket, batch, amounts,
        /// EMV tags, approval, and how the card was read. The reference number is stored under both
        /// MerchantID and ReferenceNumber.
        /// </summary>
        private void SetAdditionalTransactionData(
            Syrator.NameValuePairs additionalData, 
            BraraVoTransResponse response, 
            string referenceNumber = "",
            PreAuthStatus preAuth = PreAuthStatus.None,
            string OrigtransactionId = "") {
            var transDetails = response.TransDetailsData.TransDetailData;
            var emvValues = GetEMVValues(transDetails.EMVData);
            // Defaults to "US" when no location country is configured. The country is used when
            // translating the card entry mode into a verification method.
            string country = this.Settings?.Options?.Location?.Country ?? "US";

            additionalData.Add(PaymentDeviceField.TransactionId.ToString(), transDetails.TransactionIdentifier);
            additionalData.Add(PaymentDeviceField.PaymentDeviceTicket.ToString(), response.GaldeNoTicketNum);
            additionalData.Add(PaymentDeviceField.BatchNumber.ToString(), response.BatchNumber);
            additionalData.Add(PaymentDeviceField.TotalApprovedAmount.ToString(), transDetails.TotalApprovedAmount);
            additionalData.Add(PaymentDeviceField.MerchantID.ToString(), referenceNumber);
            additionalData.Add(PaymentDeviceField.CompanyNameCode.ToString(), string.Empty);
            additionalData.Add(PaymentDeviceField.ExpressFlag.ToString(), string.Empty);
            additionalData.Add(PaymentDeviceField.ReferenceNumber.ToString(), referenceNumber);

            // The keys are the tags GetEMVValues reads from the device's EMV data.
            string AID_EMV_Key = "AID";
            string TVR_EMV_Key = "TVR";
            string IAD_EMV_Key = "IAD";
            string AppName = "APP LABEL";

            additionalData.Add(PaymentDeviceField.AID_EMV_Parameter.ToString(), emvValues[AID_EMV_Key]);
            additionalData.Add(PaymentDeviceField.IAD_EMV_Parameter.ToString(), emvValues[IAD_EMV_Key]);
            additionalData.Add(PaymentDeviceField.TVR_EMV_Parameter.ToString(), emvValues[TVR_EMV_Key]);
            additionalData.Add(PaymentDeviceField.AppName_EMV_Parameter.ToString(), emvValues[AppName]);
            additionalData.Add(PaymentDeviceField.AuthorizationCode.ToString(), transDetails.ApprovalCode);
            additionalData.Add(PaymentDeviceField.CardholderName.ToString(), transDetails.CustomerName);
            additionalData.Add(PaymentDeviceField.POSMachine.ToString(), response.POSID);
            additionalData.Add(PaymentDeviceField.POSInstallation.ToString(), response.CCTID);
            additionalData.Add(PaymentDeviceField.VerificationMethod.ToString(), GetCardEntryMethod(transDetails.CardEntryMode, country));
            additionalData.Add(PaymentDeviceField.SignatureReceiptFlag.ToString(), transDetails.SignatureReceiptFlag);
            // At most one pre-auth flag is written: the post-auth flag for PostAuthExecuted, the
            // pre-auth flag for PreAuthCaptured, and nothing for None.
            if (preAuth == PreAuthStatus.PostAuthExecuted) {
                PaymentDevicePacker.SetIsPostAuthTransaction(additionalData, true);
            } else if (preAuth == PreAuthStatus.PreAuthCaptured) {
                PaymentDevicePacker.SetIsPreAuthTransaction(additionalData, true);
            }

            // A non-blank original transaction id is how a refund-without-card is marked. Both the
            // flag and the original id are stored so the refund can be traced back to its sale.
            if(!string.IsNullOrWhiteSpace(OrigtransactionId)) {
                additionalData.Add(PaymentDeviceField.RefundWithoutCard.ToString(), bool.TrueString);
                additionalData.Add(PaymentDeviceField.OrigTransactionId.ToString(), OrigtransactionId);
            }
        }

        /// <summary>
        /// Adds card fields in two forms: the parsed CardType and PaymentType enum names, and the
        /// device's raw card-type string under FullCardType. It then sets the same details through
        /// the typed setters.
        /// </summary>
        private void SetAdditionalDataForLegacyCredit(Syrator.NameValuePairs additionalData, BraraVoTransResponse response) {
            GetCardType(response.TransDetailsData.TransDetailData.CardType, out CardType cardType, out PaymentDevicePaymentType paymentDevicePaymentType, out PaymentType? paymentType);

            additionalData.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            additionalData.Add(PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString());

            string cardStr = response != null ? response.TransDetailsData?.TransDetailData?.CardType : null;
            additionalData.Add(PaymentDeviceField.FullCardType.ToString(), cardStr);

            var transDetails = response.TransDetailsData.TransDetailData;
            additionalData.SetAccountNumber(transDetails.CardNumber);
            additionalData.SetAuthorizationCode(transDetails.ApprovalCode);
            additionalData.SetCardholder(transDetails.CustomerName);
            additionalData.SetExpirationDate(transDetails.CardExpiryDate);
            additionalData.SetCardType(cardType);
            additionalData.SetPaymentType(paymentType);
        }

        /// <summary>
        /// Builds the credit-card bag in a fixed order: common transaction fields first, then the
        /// card-specific fields. The orderId parameter is accepted but not used here.
        /// </summary>
        private void SetAdditionalDataForCreditCard(Syrator.NameValuePairs additionalData, BraraVoTransResponse response, string referenceNumber = "", string orignTransactionId = "", PreAuthStatus preAuth = PreAuthStatus.None, string orderId = "") {
            SetAdditionalTransactionData(additionalData, response, referenceNumber, preAuth, orignTransactionId);
            SetAdditionalDataForLegacyCredit(additionalData, response);
        }

        /// <summary>
        /// Builds the gift-card bag from the common transaction fields plus gift-card-specific
        /// ones. The card type is always "GiftCard", and the masked card number is stored under
        /// Track1.
        /// </summary>
        private void SetAdditionalDataForGiftCard(Syrator.NameValuePairs additionalData, BraraVoTransResponse response, string referenceNumber = "") {
            SetAdditionalTransactionData(additionalData, response, referenceNumber);
            var transDetails = response.TransDetailsData.TransDetailData;
            additionalData.Add(PaymentDeviceField.CardNumber.ToString(), transDetails.CardNumber);
            additionalData.Add(PaymentDeviceField.AvsLine.ToString(), transDetails.ApprovalCode);
            additionalData.Add(PaymentDeviceField.TicketOnMessageLine.ToString(), transDetails.CustomerName);
            additionalData.Add(PaymentDeviceField.ExpirationDate.ToString(), transDetails.CardExpiryDate);
            additionalData.Add(PaymentDeviceField.CardType.ToString(), "GiftCard");
            additionalData.Add(PaymentDeviceField.PaymentType.ToString(), PaymentType.GiftCard.ToString());

            string maskedNumber = CardHelper.MaskGiftCardNumber(response.TransDetailsData.TransDetailData.CardNumber ?? "");
            additionalData.Add(PaymentDeviceField.Track1.ToString(), maskedNumber);

            // An unparsable or missing balance is stored as "0".
            decimal.TryParse(response.TransDetailsData.TransDetailData.BalanceAmount, out decimal balance);
            additionalData.Add(PaymentDeviceField.CardBalance.ToString(), balance.ToString());
            additionalData.Add(PaymentDeviceField.TipAmount.ToString(), transDetails.TipAmount);
        }

        /// <summary>
        /// Batch summary is not queried from this device; it always reports success with a zero
        /// count and an empty bag.
        /// </summary>
        public override PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request) {
            return new PaymentDeviceSummarizeBatchResult(PaymentDeviceResultCode.Success, 0, new Syrator.NameValuePairs());
        }

        /// <summary>
        /// Always reports success without contacting the device.
        /// </summary>
        public override PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request) {
            return new PaymentDeviceVerifyRegistrationResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Voids a prior transaction identified by the ticket and transaction id saved in the
        /// request's additional data. The void amount is the sale amount plus the tip. Any non-cash
        /// adjustment stored as JSON is read only so the receipt can show it.
        /// </summary>
        public override PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request) {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDevice, nameof(request.PaymentDevice));

            var device = (BraraVoPaymentDevice)request.PaymentDevice;
            var orderIdString = PaymentDevicePacker.GetOrderId(request.AdditionalData);
            var nonCashAdjustmentJson = request.AdditionalData.GetValue(PaymentDeviceField.NonCashAdjustment.ToString());
            decimal nonCashAdjustmentAmount = 0.0m;

            // A missing or empty adjustment, or JSON that deserializes to null, leaves the amount
            // at 0.
            if (!string.IsNullOrEmpty(nonCashAdjustmentJson)) {
                var nonCashAdjustmentDetail = JsonConvert.DeserializeObject<NonCashAdjustmentDetail>(nonCashAdjustmentJson);
                nonCashAdjustmentAmount = nonCashAdjustmentDetail?.NonCashAdjustmentAmount ?? 0.0m;
            }

            var voidReq = new BraraVoVoidRequest {
                POSID = this.ClientInterface.CurrentTerminalId.ToString(),
                CCTID = this.ClientInterface.CurrentTerminalId.ToString(),
                APPID = "1",
                TransAmountDetails_TransactionTotal = request.Amount + request.TipAmount,
                OrigGaldeNoTicketNum = GetValue(request.AdditionalData, PaymentDeviceField.PaymentDeviceTicket),
                OrigTransactionIdentifier = GetValue(request.AdditionalData, PaymentDeviceField.TransactionId),
                TransAmountDetails_TipAmount = request.TipAmount,
            };

            var response = device.Void(voidReq);
            // The card-type outputs are not used further in Void. The call does require the
            // response to carry transaction details.
            GetCardType(response.TransDetailsData.TransDetailData.CardType, out CardType cardType, out PaymentDevicePaymentType paymentDevicePaymentType, out PaymentType? paymentType);
            var additionalData = new Syrator.NameValuePairs();

            // Reverses the tax exemption set by an EBT Food sale. It parses the order id as a
            // long, so the request must carry a numeric order id.
            if (IsEBTFoodSale(response)) {
                PosWindowsClient.ClientInterface.SetTaxExempt(long.Parse(orderIdString), false, null);
            }
            
            SetAdditionalDataForCreditCard(additionalData, response, voidReq.ReferenceNumber);
            var resultCode = PaymentDeviceResultCode.Success;

            PrintReceipt(ReceiptType.VOID.ToString(), voidReq, response, orderIdString, nonCashAdjustmentAmount);

            // The response text is returned for both success and failure. Only the result code
            // tells them apart.
            if (response.ResponseCode != "00000") {
                resultCode = PaymentDeviceResultCode.Failed;
            }

            return new PaymentDeviceVoidResult(resultCode, response.ResponseText, additionalData);
        }

    } // BraraVoPaymentDeviceClient

} // Syrator.Hardware.PaymentDevice.BraraVo
