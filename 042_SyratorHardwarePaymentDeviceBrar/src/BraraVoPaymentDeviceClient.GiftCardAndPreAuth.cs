/*
 * Runs gift card, pre-authorization and refund-without-card transactions against a BraraVo payment
 * device, and builds a few values that receipts and surcharges use. Each gift card method checks
 * its request, casts the request's device to the BraraVo type, and sends it a request that uses
 * the current terminal id for both POSID and CCTID. The device's response is packed into a
 * NameValuePairs bag by SetAdditionalDataForGiftCard, and a response code of "00000" becomes
 * Successful while any other code becomes Failed. Sale also handles a credit or debit card swiped
 * for a gift card sale by voiding that charge on a background task. PreAuth checks the device
 * model's pre-auth settings before it sends anything.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Syrator.Core;
    using Syrator.Credit;
    using Syrator.Credit.Core;
    using Syrator.Hardware.PaymentDevice.Core;
    using Syrator.Hardware.PaymentDevice.Core.Interfaces;
    using Syrator.Hardware.PaymentDevice.Core.Structures.Enums;
    using Syrator.Hardware.PaymentDevice.BraraVo.Enums;
    using Syrator.Hardware.PaymentDevice.BraraVo.Models;
    using Syrator.Hardware.PaymentDevice.BraraVo.Properties;
    using Pos.Core;
    using Pos.Core.Extensions;
    using Pos.Utilities;

    using Payment.Common;
    using Payment.Common.Models;
    using Payment.Common.Services.NonCashAdjustment;

    using Polly;

    using Pos.Windows;

    using Newtonsoft.Json;
    using System.ServiceProcess;
    using Microsoft.Extensions.Logging;

    public partial class BraraVoPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient, IAppleVASPaymentDevice, INonCashAdjustmentSettings, IRefundWithoutCardPaymentDevice, IPreAuthorizationSupportedDevice
    {
        #region Private Methods

        /// <summary>
        /// Adds up UserAmount over the order's surcharges whose SurchargeId matches. For example,
        /// two matching surcharges of 1.25 and 0.75 give 2.00. With no match, Sum over the empty
        /// list gives zero.
        /// </summary>
        private decimal GetTotalNonCashAdjustmentSurcharge(Pos.State.Order order, int surchargeId)
        {
            // The order's Surcharges collection must not be null, because Where is called on it
            // directly.
            var surchageItems = order.Surcharges.Where(s => s.SurchargeId == surchargeId).ToList();
            return surchageItems == null ? decimal.Zero : surchageItems.Sum(n => n.UserAmount);
        }

        /// <summary>Processes a gift card activate transaction and returns PaymentDeviceGiftCardResult.</summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PaymentDeviceGiftCardResult" />.
        /// </returns>
        public PaymentDeviceGiftCardResult Activate(PaymentDeviceGiftCardRequest request)
        {
            // Both guards run before any device call, so a missing request or device fails before
            // anything is sent to the terminal.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "GiftPaymentDevice");

            // An explicit cast, so a gift device of any other type throws InvalidCastException
            // here instead of being sent a request.
            BraraVoPaymentDevice paymentDevice = (BraraVoPaymentDevice)request.GiftPaymentDevice;

            // A null card number is sent as an empty string. EntrySource is "K" only when a card
            // number was supplied and is empty otherwise, so a blank number leaves the device to
            // read the card itself.
            BraraVoGiftCardIssueRequest transactionRequest = new BraraVoGiftCardIssueRequest
                                                           {
                                                               POSID = ClientInterface.CurrentTerminalId.ToString(),
                                                               CCTID = ClientInterface.CurrentTerminalId.ToString(),
                                                               APPID = "1",
                                                               TransAmountDetails_TransactionTotal = request.Amount,
                                                               ReferenceNumber = request.Invoice,
                                                               CardNumber = request.GiftCardNumber ?? "",
                                                               EntrySource = string.IsNullOrWhiteSpace(request.GiftCardNumber) ? "": "K"
                                                           };
            // PaymentType is set after the initializer, and every gift card method here sets it to
            // GiftCard the same way.
            transactionRequest.PaymentType = Pos.State.Ordering.PaymentType.GiftCard;

            // The device call is synchronous, so Activate blocks until the terminal returns a
            // response.
            BraraVoTransResponse transactionResponse = paymentDevice.GiftCardActivate(transactionRequest);

            NameValuePairs paymentAdditionalData = new NameValuePairs();
            // The additional data is filled before the response code is checked, so a failed
            // result carries the device's response fields too.
            SetAdditionalDataForGiftCard(paymentAdditionalData, transactionResponse, transactionRequest.ReferenceNumber);

            PaymentDeviceResultCode resultCode = PaymentDeviceResultCode.Successful;
            // Only the exact string "00000" counts as success, and any other code, including null,
            // maps to Failed.
            if (transactionResponse.ResponseCode != "00000")
            {
                resultCode = PaymentDeviceResultCode.Failed;
            }

            // ResponseText is passed through unchanged whether the result succeeded or failed.
            return new PaymentDeviceGiftCardResult(resultCode, transactionResponse.ResponseText, paymentAdditionalData);
        }

        /// <summary>Processes a gift card Cash and returns PaymentDeviceGiftCardResult.</summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PaymentDeviceGiftCardResult" />.
        /// </returns>
        public PaymentDeviceGiftCardResult CashOut(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            BraraVoPaymentDevice paymentDevice = (BraraVoPaymentDevice)request.GiftPaymentDevice;

            // Cash out sends a zero transaction total, so the amount comes from the device's
            // response and not from the request.
            BraraVoGiftCardCashOutRequest transactionRequest = new BraraVoGiftCardCashOutRequest()
                                                 {
                                                     POSID = ClientInterface.CurrentTerminalId.ToString(),
                                                     CCTID = ClientInterface.CurrentTerminalId.ToString(),
                                                     APPID = "1",
                                                     TransAmountDetails_TransactionTotal = 0.00M,
                                                     CardNumber = request.GiftCardNumber,
                                                     EntrySource = string.IsNullOrWhiteSpace(request.GiftCardNumber) ? "" : "K",
                                                     ReferenceNumber = request.Invoice
                                                 };
            transactionRequest.PaymentType = Pos.State.Ordering.PaymentType.GiftCard;
            // The response's TransDetailsData and TransDetailData are read without null checks on
            // the next lines, so they must be present.
            BraraVoTransResponse transactionResponse = paymentDevice.GiftCardCashOut(transactionRequest);

            CardType cardType;
            PaymentDevicePaymentType paymentDeviceCardType;
            Pos.State.Ordering.PaymentType? DefaultTenderType;

            GetCardType(transactionResponse.TransDetailsData.TransDetailData.CardType, out cardType, out paymentDeviceCardType, out DefaultTenderType);

            NameValuePairs paymentAdditionalData = new NameValuePairs();
            // The reference number passed here is the request's invoice and is stored with the
            // response data.
            SetAdditionalDataForGiftCard(paymentAdditionalData, transactionResponse, transactionRequest.ReferenceNumber);

            PaymentDeviceResultCode resultCode = PaymentDeviceResultCode.Successful;
            // Same rule as Activate: any response code other than "00000" becomes Failed.
            if (transactionResponse.ResponseCode != "00000")
            {
                resultCode = PaymentDeviceResultCode.Failed;
            }
            return new PaymentDeviceGiftCardResult(resultCode, transactionResponse.ResponseText, paymentAdditionalData);
        }

        /// <summary>Processes a gift card Check Balance transaction and returns PaymentDeviceGiftCardResult.</summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PaymentDeviceGiftCardResult" />.
        /// </returns>
        public PaymentDeviceGiftCardResult CheckBalance(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            BraraVoPaymentDevice paymentDevice = (BraraVoPaymentDevice)request.GiftPaymentDevice;

            // A balance inquiry sends a zero total. Unlike Activate, a null card number is passed
            // through as null here.
            BraraVoGiftCardCheckBalanceRequest transactionRequest = new BraraVoGiftCardCheckBalanceRequest()
                                                 {
                                                     POSID = ClientInterface.CurrentTerminalId.ToString(),
                                                     CCTID = ClientInterface.CurrentTerminalId.ToString(),
                                                     APPID = "1",
                                                     TransAmountDetails_TransactionTotal = 0.00M,
                                                     CardNumber = request.GiftCardNumber,
                                                     ReferenceNumber = request.Invoice,
                                                     EntrySource = string.IsNullOrWhiteSpace(request.GiftCardNumber) ? "" : "K"
                                                 };
            transactionRequest.PaymentType = Pos.State.Ordering.PaymentType.GiftCard;
            // The result carries only the response text and additional data, so the balance is
            // read from that additional data and not from a separate amount.
            BraraVoTransResponse transactionResponse = paymentDevice.GiftCardCheckBalance(transactionRequest);

            NameValuePairs paymentAdditionalData = new NameValuePairs();
            SetAdditionalDataForGiftCard(paymentAdditionalData, transactionResponse, transactionRequest.ReferenceNumber);

            PaymentDeviceResultCode resultCode = PaymentDeviceResultCode.Successful;
            if (transactionResponse.ResponseCode != "00000")
            {
                resultCode = PaymentDeviceResultCode.Failed;
            }
            return new PaymentDeviceGiftCardResult(resultCode, transactionResponse.ResponseText, paymentAdditionalData);
        }

        /// <summary>Processes a gift card Refund transaction and returns PaymentDeviceGiftCardResult.</summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PaymentDeviceGiftCardResult" />.
        /// </returns>
        public PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "GiftPaymentDevice");

            BraraVoPaymentDevice paymentDevice = (BraraVoPaymentDevice)request.GiftPaymentDevice;
            // The order id is read from the request's additional data and is used only to print
            // the receipt.
            string orderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);

            // Math.Abs makes the total positive, so a refund amount given as -15.00 is sent as
            // 15.00.
            BraraVoRefundRequest transactionRequest = new BraraVoRefundRequest()
                                                     {
                                                         POSID = ClientInterface.CurrentTerminalId.ToString(),
                                                         CCTID = ClientInterface.CurrentTerminalId.ToString(),
                                                         APPID = "1",
                                                         TransAmountDetails_TransactionTotal = Math.Abs(request.Amount),
                                                         CardNumber = request.GiftCardNumber,
                                                         EntrySource = string.IsNullOrWhiteSpace(request.GiftCardNumber) ? "" : "K",
                                                         ReferenceNumber = request.Invoice
                                                     };

            transactionRequest.PaymentType = Pos.State.Ordering.PaymentType.GiftCard;
            BraraVoTransResponse transactionResponse = paymentDevice.Refund(transactionRequest);

            decimal transactionAmount;
            // TryParse leaves zero when the amount is missing or unparsable, and the parsed value
            // is not put into the result.
            decimal.TryParse(transactionResponse.TransDetailsData?.TransDetailData?.TransactionAmount, out transactionAmount);

            NameValuePairs paymentAdditionalData = new NameValuePairs();
            SetAdditionalDataForGiftCard(paymentAdditionalData, transactionResponse, transactionRequest.ReferenceNumber);

            PaymentDeviceResultCode resultCode = PaymentDeviceResultCode.Successful;
            decimal TipAmount = 0.00M;
            // The receipt is printed before the response code is checked, so failed refunds also
            // reach PrintReceipt, with zero passed as the tip.
            PrintReceipt("REFUND", transactionRequest, transactionResponse, orderId, TipAmount, null);

            // The result code is decided only after printing, using the same "00000" rule as the
            // other gift card methods.
            if (transactionResponse.ResponseCode != "00000")
            {
                resultCode = PaymentDeviceResultCode.Failed;
            }
            return new PaymentDeviceGiftCardResult(resultCode, transactionResponse.ResponseText, paymentAdditionalData);
        }

        /// <summary>Processes a gift card Reload transaction and returns PaymentDeviceGiftCardResult.</summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PaymentDeviceGiftCardResult" />.
        /// </returns>
        public PaymentDeviceGiftCardResult Reload(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            BraraVoPaymentDevice paymentDevice = (BraraVoPaymentDevice)request.GiftPaymentDevice;

            // Built like Activate: a null card number becomes an empty string and the request
            // amount is sent as the reload total.
            BraraVoGiftCardReloadRequest transactionRequest = new BraraVoGiftCardReloadRequest()
                                                 {
                                                     POSID = ClientInterface.CurrentTerminalId.ToString(),
                                                     CCTID = ClientInterface.CurrentTerminalId.ToString(),
                                                     APPID = "1",
                                                     TransAmountDetails_TransactionTotal = request.Amount,
                                                     ReferenceNumber = request.Invoice,
                                                     CardNumber = request.GiftCardNumber ?? "",
                                                     EntrySource = string.IsNullOrWhiteSpace(request.GiftCardNumber) ? "" : "K"
                                                 };
            transactionRequest.PaymentType = Pos.State.Ordering.PaymentType.GiftCard;

            // The reload response's amount is parsed below but is not put into the result.
            BraraVoTransResponse transactionResponse = paymentDevice.GiftCardReload(transactionRequest);

            decimal transactionAmount;
            decimal.TryParse(transactionResponse.TransDetailsData?.TransDetailData?.TransactionAmount, out transactionAmount);

            CardType cardType;
            PaymentDevicePaymentType paymentDeviceCardType;
            Pos.State.Ordering.PaymentType? DefaultTenderType;

            // GetCardType runs only when the transaction detail is present, so a response without
            // it still produces a result.
            if (transactionResponse.TransDetailsData?.TransDetailData != null)
                GetCardType(transactionResponse.TransDetailsData.TransDetailData.CardType, out cardType, out paymentDeviceCardType, out DefaultTenderType);

            NameValuePairs paymentAdditionalData = new NameValuePairs();
            // The additional data is built in the same way whether or not card details came back.
            SetAdditionalDataForGiftCard(paymentAdditionalData, transactionResponse, transactionRequest.ReferenceNumber);

            PaymentDeviceResultCode resultCode = PaymentDeviceResultCode.Successful;
            if (transactionResponse.ResponseCode != "00000")
            {
                resultCode = PaymentDeviceResultCode.Failed;
            }
            return new PaymentDeviceGiftCardResult(resultCode, transactionResponse.ResponseText, paymentAdditionalData);
        }

        /// <summary>Processes a gift card Sale transaction and returns PaymentDeviceGiftCardResult.</summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PaymentDeviceGiftCardResult" />.
        /// </returns>
        public PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "GiftPaymentDevice");

            // Casts to the interface rather than the concrete class, because the background void
            // below uses only interface members.
            IBraraVoPaymentDevice paymentDevice = (IBraraVoPaymentDevice)request.GiftPaymentDevice;

            // The order id is read up front, but it is used only if the sale reaches the receipt
            // step.
            string orderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);

            BraraVoTransRequest transactionRequest = new BraraVoTransRequest()
                                                 {
                                                     POSID = ClientInterface.CurrentTerminalId.ToString(),
                                                     CCTID = ClientInterface.CurrentTerminalId.ToString(),
                                                     APPID = "1",
                                                     TransAmountDetails_TransactionTotal = request.Amount,
                                                     CardNumber = request.GiftCardNumber,
                                                     EntrySource = string.IsNullOrWhiteSpace(request.GiftCardNumber) ? "" : "K",
                                                     ReferenceNumber = request.Invoice
                                                 };
            transactionRequest.PaymentType = Pos.State.Ordering.PaymentType.GiftCard;

            // A gift card sale can come back approved on a non-gift card, and that case is checked
            // just below.
            BraraVoTransResponse transactionResponse = paymentDevice.GiftCardSale(transactionRequest);

            // Declined sales return at once with GetFailureMessage's text, so no receipt is
            // printed and no additional data is built.
            if (transactionResponse.ResponseCode != "00000") // failed transaction
            {
                string failureMessage = GetFailureMessage(transactionResponse);
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failed, failureMessage);
            }

            // Even an approved charge on a credit or debit card is reported to the caller as
            // Failed, so the order never records it as gift card tender.
            if (!IsGiftCardSale(transactionResponse)) // if gift card sale but was swiped with cc/ debit
            {
                // A void is queued only when IsSuccessfulSale says a charge was made; otherwise
                // there is nothing on the card to reverse.
                if (IsSuccessfulSale(transactionResponse)) // Void the transaction
                {
                    decimal tipAmount;
                    // A missing or unparsable tip parses to zero, so the void total is then just
                    // the request amount.
                    decimal.TryParse(transactionResponse.TransDetailsData.TransDetailData.TipAmount, out tipAmount);
                    // The void has to cover the tip the customer added on the terminal. For
                    // example, a request of 20.00 with a tip of "3.00" gives a void total of
                    // 23.00.
                    var amount = request.Amount + tipAmount;

                    // The void points back to the sale through the response's GaldeNoTicketNum,
                    // and the tip is sent separately as well as inside the total.
                    var voidReq = new BraraVoVoidRequest()
                                           {
                                               POSID = ClientInterface.CurrentTerminalId.ToString(),
                                               CCTID = ClientInterface.CurrentTerminalId.ToString(),
                                               APPID = "1",
                                               TransAmountDetails_TransactionTotal = amount,
                                               OrigGaldeNoTicketNum = transactionResponse.GaldeNoTicketNum,
                                               TransAmountDetails_TipAmount = tipAmount
                                           };

                    // The void runs on a background task, so Sale returns its failure result at
                    // once and the caller never learns whether the void worked.
                    Task.Factory.StartNew(() =>
                    {
                        // The void waits until the device's previous request is closed before it
                        // sends anything.
                        paymentDevice.WaitForLastRequestToClose(-1);

                        // ADO call is coming after sale... so wait!
                        System.Threading.Thread.Sleep(2000);
                        // The void's response is checked only by code and is not retried.
                        BraraVoTransResponse voidRes = paymentDevice.Void(voidReq);
                        // A failed void is only logged, and the logger call is skipped when the
                        // device has no logger.
                        if (voidRes.ResponseCode != "00000")
                        {
                            paymentDevice.Logger?.LogError("Error voiding CC swipe for GC sale. Response (" + voidRes.ResponseCode + "): " + voidRes.ResponseText);
                        }
                    }, TaskCreationOptions.PreferFairness);
                }

                // Or we don't have a record of it because we didn't start it so we don't have to void it.
                return new PaymentDeviceGiftCardResult(
                    PaymentDeviceResultCode.Failed,
                    "Credit/ debit card swiped for gift card transaction. Please re-run transaction");
            }

            decimal transactionAmount;
            // A missing or unparsable amount parses to zero, which sends the sale into the
            // zero-dollar branch below.
            decimal.TryParse(transactionResponse.TransDetailsData?.TransDetailData?.TransactionAmount, out transactionAmount);

            NameValuePairs paymentAdditionalData = new NameValuePairs();
            SetAdditionalDataForGiftCard(paymentAdditionalData, transactionResponse, transactionRequest.ReferenceNumber);

            PaymentDeviceResultCode resultCode = PaymentDeviceResultCode.Successful;

            // The non-cash adjustment amount comes from the request's additional data and is used
            // only for the receipt.
            var nonCashAdjustmentAmount = PaymentDevicePacker.GetNonCashAdjustmentAmount(request.AdditionalData);
            // The receipt prints before the zero-amount check, so a zero-dollar approval still
            // prints one.
            PrintReceipt("SALE", transactionRequest, transactionResponse, orderId, nonCashAdjustmentAmount, null);

            // Declines have already returned above, so on this path the response code is "00000"
            // and control reaches the zero-amount check.
            if (transactionResponse.ResponseCode != "00000")
            {
                resultCode = PaymentDeviceResultCode.Failed;
            }
            else if (transactionAmount == decimal.Zero)
            {
                // An approval for 0.00 is treated as a failure, with the resource message and the
                // response data returned together.
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failed, Properties.Resources.ZeroDollarApproval, paymentAdditionalData);
            }

            // Only a successful sale returns the parsed transaction amount, which is what the
            // device approved and may differ from the requested amount.
            return new PaymentDeviceGiftCardResult(resultCode, transactionResponse.ResponseText, transactionAmount, paymentAdditionalData);
        }

        /// <summary>Processes a gift card Void transaction and returns PaymentDeviceGiftCardResult.</summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="PaymentDeviceGiftCardResult" />.
        /// </returns>
        public PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            BraraVoPaymentDevice paymentDevice = (BraraVoPaymentDevice)request.GiftPaymentDevice;
            string orderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);
            // The tip stored with the original payment is added to the void total below.
            decimal tipAmount = Convert.ToDecimal(GetValue(request.AdditionalData, PaymentDeviceField.TipAmount));
            // The non-cash adjustment is stored as JSON text under the NonCashAdjustmentAmount key
            // of the request's additional data.
            var NonCashAdjustmentData = request.AdditionalData.GetValue(PaymentDeviceField.NonCashAdjustmentAmount.ToString());
            decimal nonCashAdjustmentAmount = 0;
            // An empty or missing value leaves the adjustment at zero without trying to
            // deserialize it.
            if (!string.IsNullOrEmpty(NonCashAdjustmentData))
            {
                // JSON that deserializes to null also gives zero, and the amount is used only for
                // the receipt.
                var NonCashAdjustmentDetail = JsonConvert.DeserializeObject<NonCashAdjustmentDetail>(NonCashAdjustmentData);
                nonCashAdjustmentAmount = NonCashAdjustmentDetail == null ? decimal.Zero : NonCashAdjustmentDetail.NonCashAdjustmentAmount;
            }
            // The void total is the amount plus the stored tip; for example, 40.00 with a 5.00 tip
            // sends 45.00. The original payment is identified by the stored payment token and the
            // transaction identifier.
            BraraVoVoidRequest transactionRequest = new BraraVoVoidRequest()
                                                 {
                                                     POSID = ClientInterface.CurrentTerminalId.ToString(),
                                                     CCTID = ClientInterface.CurrentTerminalId.ToString(),
                                                     APPID = "1",
                                                     TransAmountDetails_TransactionTotal = request.Amount + tipAmount,
                                                     CardNumber = request.GiftCardNumber,
                                                     EntrySource = string.IsNullOrWhiteSpace(request.GiftCardNumber) ? "" : "K",
                                                     OrigGaldeNoTicketNum = GetValue(request.AdditionalData, PaymentDeviceField.OriginalPaymentToken),
                                                     OrigTransactionIdentifier = GetValue(request.AdditionalData, PaymentDeviceField.OriginalTransactionIdentifier),
                                                     TransAmountDetails_TipAmount = tipAmount
                                                 };
            transactionRequest.PaymentType = Pos.State.Ordering.PaymentType.GiftCard;

            // The void goes to the concrete device's Void method, the same one that Sale's
            // background void uses.
            BraraVoTransResponse transactionResponse = paymentDevice.Void(transactionRequest);

            CardType cardType;
            PaymentDevicePaymentType paymentDeviceCardType;
            Pos.State.Ordering.PaymentType? DefaultTenderType;

            // The response's transaction detail is read directly, so TransDetailsData and
            // TransDetailData must both be present.
            GetCardType(transactionResponse.TransDetailsData.TransDetailData.CardType, out cardType, out paymentDeviceCardType, out DefaultTenderType);

            NameValuePairs paymentAdditionalData = new NameValuePairs();
            // No reference number is set on the void request, so the reference passed here is
            // whatever the request model holds by default.
            SetAdditionalDataForGiftCard(paymentAdditionalData, transactionResponse, transactionRequest.ReferenceNumber);

            PaymentDeviceResultCode resultCode = PaymentDeviceResultCode.Successful;

            // The receipt is printed with the non-cash adjustment amount before the result code is
            // decided, so failed voids also reach PrintReceipt.
            PrintReceipt(ReceiptType.VOID.ToString(), transactionRequest, transactionResponse, orderId, nonCashAdjustmentAmount, null);
            if (transactionResponse.ResponseCode != "00000")
            {
                resultCode = PaymentDeviceResultCode.Failed;
            }
            return new PaymentDeviceGiftCardResult(resultCode, transactionResponse.ResponseText, paymentAdditionalData);
        }

        /// <summary>
        /// Matches the receipt type without regard to case, because it is upper-cased first. SALE,
        /// VOID, REFUND and ADJUST each read their own config key with true as the second argument.
        /// Any other type, and null, gives false.
        /// </summary>
        private bool IsReceiptPrintEnabled(string receiptType)
        {
            var IsTransactionReceiptPrintEnabled = false;
            // The null-conditional call turns a null receipt type into a null switch value, which
            // matches no case.
            switch (receiptType?.ToUpper())
            {
                case "SALE":
                    IsTransactionReceiptPrintEnabled = BraraVoConfig.Instance.GetValue("Print.EnableTransactionReceipt.Sale", true);
                    break;
                case "VOID":
                    IsTransactionReceiptPrintEnabled = BraraVoConfig.Instance.GetValue("Print.EnableTransactionReceipt.Void", true);
                    break;
                case "REFUND":
                    IsTransactionReceiptPrintEnabled = BraraVoConfig.Instance.GetValue("Print.EnableTransactionReceipt.Refund", true);
                    break;
                case "ADJUST":
                    IsTransactionReceiptPrintEnabled = BraraVoConfig.Instance.GetValue("Print.EnableTransactionReceipt.Adjust", true);
                    break;
            }
            // The variable starts at false, so only the four listed types can turn printing on.
            return IsTransactionReceiptPrintEnabled;
        }
        #endregion



        /// <summary>
        /// Returns null if the original payment is not found on the order. In either case the
        /// order's RefundAmount and RefundPaymentId entries are cleared afterwards, so a second call
        /// finds no original payment. The refund total is the stored refund amount.
        /// </summary>
        private BraraVoRefundRequest CreateRefundRequestForRefundWithoutCard(string orderId, out string origTransactionId)
        {
            // The request stays null unless the original payment is found on the order.
            BraraVoRefundRequest transactionRequest = null;
            origTransactionId = string.Empty;
            // A missing order, or a missing RefundPaymentId, converts to id 0, and no payment is
            // expected to match that.
            Pos.State.Order order = ((ClientInterface as ClientInterface)?.GetOrder(Convert.ToInt64(orderId), false));
            // Convert.ToInt32 of a null value gives 0.
            int refundPaymentId = Convert.ToInt32(order?.AdditionalData?.GetValue(PaymentDeviceField.RefundPaymentId.ToString()));
            // This value comes from the order's RefundAmount entry, and it becomes the request's
            // transaction total.
            decimal tipAmount = Convert.ToDecimal(order?.AdditionalData?.GetValue(PaymentDeviceField.RefundAmount.ToString()));

            // Looks up the payment by its id among the order's payments, and the lookup is skipped
            // when the order or its payments are null.
            var refundPayment = order?.Payments?.FirstOrDefault(p => p.Id == refundPaymentId);
            if (refundPayment != null)
            {
                // The reference number is the order id after GetOrderId, and the original token
                // and transaction identifier come from the found payment's additional data.
                transactionRequest = new BraraVoRefundRequest()
                {
                    POSID = ClientInterface.CurrentTerminalId.ToString(),
                    CCTID = ClientInterface.CurrentTerminalId.ToString(),
                    APPID = "1",
                    TransAmountDetails_TransactionTotal = tipAmount,
                    ReferenceNumber = GetOrderId(orderId),
                    OrigGaldeNoTicketNum = GetValue(refundPayment.AdditionalData, PaymentDeviceField.OriginalPaymentToken),
                    OrigTransactionIdentifier = origTransactionId = GetValue(refundPayment.AdditionalData, PaymentDeviceField.OriginalTransactionIdentifier)
                };
            }

            // Both entries are cleared whether or not a payment was found; with no order, nothing
            // is cleared.
            order?.ClearAdditionalDataValue(PaymentDeviceField.RefundAmount.ToString());
            order?.ClearAdditionalDataValue(PaymentDeviceField.RefundPaymentId.ToString());
            return transactionRequest;
        }

        public PaymentDeviceSaleResult PreAuth(PaymentDeviceSaleRequest request)
        {
            // The request is used without a null check, and its device must be the concrete
            // BraraVo type, or the cast throws.
            BraraVoPaymentDevice paymentDevice = (BraraVoPaymentDevice)request.PaymentDevice;

            string orderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);
            // A null device model and a disabled flag both fail here, before anything is sent to
            // the device.
            if (_braraVoPaymentDeviceModel?.IsPreAuthEnabled != true)
            {
                string failureMessage = Properties.Resources.PreAuthEnableValidation;
                return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Failed, failureMessage);
            }
            // The minimum applies only when it is set and above zero. For example, with a minimum
            // of 10.00, a 5.00 request fails while a 10.00 request passes, because the test is
            // strictly greater.
            if ((_braraVoPaymentDeviceModel.MinimumPreAuthAmount ?? 0m) > 0m && (_braraVoPaymentDeviceModel.MinimumPreAuthAmount ?? 0m) > (request.Amount))
            {
                // A missing country is treated as "US" and gives "$", and any other country gives
                // "CAD$".
                string currencyCode = (Settings?.Options?.Location?.Country ?? "US").ToUpperInvariant() == "US" ? "$" : "CAD$";
                string failureMessage = string.Format(Properties.Resources.PreAuthMinAmuntValidation, currencyCode, _braraVoPaymentDeviceModel.MinimumPreAuthAmount);
                return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Failed, failureMessage);
            }
            // The request uses PreAuthTransactionType and references the order id instead of an
            // invoice.
            BraraVoTransRequest transactionRequest = new BraraVoTransRequest()
                                                    {
                                                        POSID = ClientInterface.CurrentTerminalId.ToString(),
                                                        CCTID = ClientInterface.CurrentTerminalId.ToString(),
                                                        APPID = "1",
                                                        TransAmountDetails_TransactionTotal = request.Amount,
                                                        ReferenceNumber = GetOrderId(orderId),
                                                        TransactionType = PreAuthTransactionType
                                                    };

            BraraVoTransResponse transactionResponse = paymentDevice.PreAuth(transactionRequest);
            NameValuePairs paymentAdditionalData = new NameValuePairs();
            decimal transactionAmount;
            // A missing or unparsable amount parses to zero.
            decimal.TryParse(transactionResponse.TransDetailsData?.TransDetailData?.TransactionAmount, out transactionAmount);

            // The data is marked PreAuthCaptured and as a pre-auth transaction before success is
            // known, but a failure returns without it.
            SetAdditionalDataForCreditCard(paymentAdditionalData, transactionResponse, transactionRequest.ReferenceNumber, string.Empty, PreAuthStatus.PreAuthCaptured, string.Empty);
            PaymentDevicePacker.SetIsPreAuthTransaction(paymentAdditionalData, true);

            PaymentDeviceResultCode resultCode = PaymentDeviceResultCode.Successful;
            // A decline returns only GetFailureMessage's text; the additional data built above is
            // dropped.
            if (transactionResponse.ResponseCode != "00000") // failed transaction
            {
                resultCode = PaymentDeviceResultCode.Failed;
                string failureMessage = GetFailureMessage(transactionResponse);
                return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Failed, failureMessage);
            }

            // On success the approved amount from the response is returned, with 0.0 passed as the
            // second amount.
            return new PaymentDeviceSaleResult(resultCode,
                transactionAmount,
                0.0M,
                paymentAdditionalData);
        }

        /// <summary>Tip Prompt window formatting.</summary>
        /// <param name="totalApprovedAmount">
        /// The total Approved Amount.
        /// </param>
        /// <param name="currencySettings">
        /// The settings holding the currency name.
        /// </param>
        /// <param name="tipPercentSetting1">
        /// The first suggested tip percent.
        /// </param>
        /// <param name="tipPercentSetting2">
        /// The second suggested tip percent.
        /// </param>
        /// <param name="tipPercentSetting3">
        /// The third suggested tip percent.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private static string GetTipPromptText(decimal totalApprovedAmount, dynamic currencySettings, object tipPercentSetting1, object tipPercentSetting2, object tipPercentSetting3)
        {
            #region Calculate Tips

            // Each percent setting is read through ToString and TryParse; a value that does not
            // parse gives a percent of zero, shown as "0.00".
            decimal suggestedTipPercent1;
            decimal.TryParse(tipPercentSetting1.ToString(), out suggestedTipPercent1);
            // The amount is the percent of the approved total, formatted to two decimals; for
            // example, 15 percent of 50.00 gives "7.50".
            string suggestedTipAmount1 = ((suggestedTipPercent1 / 100) * totalApprovedAmount).ToString("F2");

            decimal suggestedTipPercent2;
            decimal.TryParse(tipPercentSetting2.ToString(), out suggestedTipPercent2);
            string suggestedTipAmount2 = ((suggestedTipPercent2 / 100) * totalApprovedAmount).ToString("F2");

            decimal suggestedTipPercent3;
            decimal.TryParse(tipPercentSetting3.ToString(), out suggestedTipPercent3);
            string suggestedTipAmount3 = ((suggestedTipPercent3 / 100) * totalApprovedAmount).ToString("F2");

            #endregion
            // Builds the tip and total blank lines plus three suggestion lines, each showing the
            // raw setting value, the currency name and the computed amount, separated by
            // Environment.NewLine.
            string tipPromptString = Environment.NewLine + "                     + Tip:  __________  " + Environment.NewLine + " " + Environment.NewLine + "                       " + tipPercentSetting1 + "% Tip = " + currencySettings.CurrencyName + suggestedTipAmount1 + Environment.NewLine + "                       " + tipPercentSetting2 + "% Tip = " + currencySettings.CurrencyName + suggestedTipAmount2 + Environment.NewLine + "                       " + tipPercentSetting3 + "% Tip = " + currencySettings.CurrencyName + suggestedTipAmount3 + Environment.NewLine + Environment.NewLine + "                      Total: __________  ";
            return tipPromptString;
        }
    }
}
