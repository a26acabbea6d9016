/*
 * Handles tip adjustment, void and receipt reprint for a pay-at-table card device, and packs
 * approved transaction details into name/value pairs. SetAdditionalDataForTransactionData stores
 * the device's references, amounts, EMV tags and POS/CCT ids under PaymentDeviceField keys.
 * AdjustTip, Void and PrintTransactionReceipt later read those keys back from a request's
 * AdditionalData to find the original transaction or rebuild a receipt. AdjustTip and Void send a
 * request through the device listener and print a receipt from the reply whether or not it was
 * approved. They treat response code "00000" as the only success, and every request they build
 * carries APPID "1".
 */
using System;
using System.Collections.Generic;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Request;
using Syrator.TableService.Dto.PayAtTable.Requests;
using Payment.Common;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Pos.Windows;
using Pos.Utilities;
using System.Linq.Expressions;
using Pos.State.Ordering;
using Pos.State;
using Syrator.Credit;
using Syrator.Core;
using Syrator.Hardware.PaymentDevice.BraraVo.Enums;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    public partial class BraraVoPaymentDeviceListenerClient : PaymentDeviceListenerClient
    {
        /// <summary>
        /// Copies the device's sale reply onto additionalData so that later adjust, void and
        /// reprint calls can find the transaction. PaymentData must be a TransactionDetailData, or
        /// the cast throws. ReferenceNumber is stored three times: as the device reference number,
        /// the reference label and the unique key. The merchant and receipt messages are written as
        /// empty strings.
        /// </summary>
        private void SetAdditionalDataForTransactionData(NameValuePairs additionalData, TenderRequest tenderRequest, IPaymentConfirmationRequest paymentConfirmationRequest)
        {
            var paymentData = (TransactionDetailData)tenderRequest.PaymentData;
            var emvValues = this.GetEMVValues(paymentData.EMVData);
            // Country is used only to map the card entry method. When the options, the location or
            // the country is null, it falls back to "US".
            var country = this._clientInterface.Options?.Location?.Country ?? "US";


            // AdjustTip reads TenderReference, PaymentDeviceReferenceNumber and ResponseUniqueKey
            // back as the original transaction id, ticket number and reference number, so these
            // keys must stay in step with it.
            additionalData.Add(PaymentDeviceField.TenderReference.ToString(), (paymentData.TransactionIdentifier));
            additionalData.Add(PaymentDeviceField.PaymentDeviceReferenceNumber.ToString(), (paymentData.ReferenceNumber));
            additionalData.Add(PaymentDeviceField.BatchNumber.ToString(), (paymentConfirmationRequest.BatchNumber));
            additionalData.Add(PaymentDeviceField.TransactionAmount.ToString(), (paymentData.TotalApprovedAmount));
            additionalData.Add(PaymentDeviceField.ReferenceLabel.ToString(), (paymentData.ReferenceNumber));
            additionalData.Add(PaymentDeviceField.ResponseMerchantMessage.ToString(), string.Empty);
            additionalData.Add(PaymentDeviceField.ResponseReceiptMessage.ToString(), string.Empty);
            additionalData.Add(PaymentDeviceField.ResponseUniqueKey.ToString(), (paymentData.ReferenceNumber));
            // The EMV values are keyed by the device's upper-cased tags (GetEMVValues seeds AID, TVR,
            // IAD and APP LABEL), so the fields are read under those tags.
            additionalData.Add(PaymentDeviceField.ResponseAID.ToString(), (emvValues["AID"]));
            additionalData.Add(PaymentDeviceField.ResponseTVR.ToString(), (emvValues["TVR"]));
            additionalData.Add(PaymentDeviceField.ResponseIAD.ToString(), (emvValues["IAD"]));
            additionalData.Add(PaymentDeviceField.ResponseAIDName.ToString(), (emvValues["APP LABEL"]));
            additionalData.Add(PaymentDeviceField.ResponseAuthorization.ToString(), (paymentData.ApprovalCode));
            additionalData.Add(PaymentDeviceField.ResponseCardHolderName.ToString(), (paymentData.CustomerName));
            additionalData.Add(PaymentDeviceField.ResponsePOSID.ToString(), paymentConfirmationRequest.PosId);
            // The confirmation's POSID and CCTID are kept so that PrintTransactionReceipt can put
            // them back on a rebuilt request and response.
            additionalData.Add(PaymentDeviceField.ResponseCCTID.ToString(), paymentConfirmationRequest.BeltetraId);
            additionalData.Add(PaymentDeviceField.DataBlockPOSEntryMethod.ToString(), GetCardEntryMethod(paymentData.CardEntryMode, country));
            additionalData.Add(PaymentDeviceField.ResponseSignatureRequired.ToString(), paymentData.SignatureReceiptFlag);
            // The raw EMV string is also kept whole, so a reprint can pass it on without parsing
            // it again.
            additionalData.Add(PaymentDeviceField.PaymentDeviceTransactionData.ToString(), paymentData.EMVData);
            additionalData.Add(PaymentDeviceField.ResponseTipAmount.ToString(), (paymentData.TipAmount));
            additionalData.Add(PaymentDeviceField.DataBlockFiller5.ToString(), (paymentData.TransactionResponseText));
            additionalData.Add(PaymentDeviceField.PaymentDeviceTransactionCardType.ToString(), paymentData.CardType);
            additionalData.Add(PaymentDeviceField.PaymentDeviceTransactionCardEntryMode.ToString(), paymentData.CardEntryMode);
        }

        /// <summary>
        /// Adds the card fields of the older credit-card layout. GetCardType turns the device's
        /// card type text into three forms. The card type and payment type are stored as text, and
        /// the card type and the POS payment type also go through the PaymentDevicePacker setters.
        /// The account number, approval code, cardholder and expiry are set the same way.
        /// </summary>
        private void SetAdditionalDataForLegacyCreditCard(NameValuePairs additionalData,
            TenderRequest tenderRequest)
        {
            var paymentData = (TransactionDetailData)tenderRequest.PaymentData;

            GetCardType(paymentData.CardType, out var cardType, out var paymentType, out PaymentType? posPaymentType);
            additionalData.Add(PaymentDeviceField.RefCardType.ToString(), (cardType.ToString()));
            additionalData.Add(PaymentDeviceField.PaymentDevicePaymentType.ToString(), (paymentType.ToString()));
            additionalData.Add(PaymentDeviceField.ResponseSignatureType.ToString(), paymentData?.CardType);
            PaymentDevicePacker.SetAccountNumber(additionalData, paymentData.CardNumber);
            PaymentDevicePacker.SetAuthorizationCode(additionalData, paymentData.ApprovalCode);
            PaymentDevicePacker.SetCardholder(additionalData, paymentData.CustomerName);
            PaymentDevicePacker.SetExpirationDate(additionalData, paymentData.CardExpiryDate);
            PaymentDevicePacker.SetCardType(additionalData, cardType);
            PaymentDevicePacker.SetPaymentType(additionalData, posPaymentType);
        }

        /// <summary>
        /// Sums the TransactionAmount strings of every detail, parsed with decimal.TryParse under
        /// current-culture rules. It returns false at the first amount that does not parse, and
        /// totalPayment then holds the sum so far. For example, "10.00", "abc" gives false with
        /// 10.00, while "10.00", "5.50" gives true with 15.50. An empty list gives true with 0.
        /// </summary>
        private bool TryGetTotalPayment(List<TransactionDetailData> transactionDetails, out decimal totalPayment)
        {
            totalPayment = 0;
            foreach (var detail in transactionDetails)
            {
                if (decimal.TryParse(detail.TransactionAmount, out var amount))
                {
                    totalPayment += amount;
                    continue;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks, in a fixed order, whether the employee may take a payment, and returns (false,
        /// message) for the first rule that fails. The order is: state missing, not clocked in, on
        /// break, employee missing or deleted, terminated. Only when every check passes does it
        /// return (true, empty string). The state checks run first, so an unknown employee with no
        /// state gets the state message rather than EmployeeNotFound.
        /// </summary>
        protected override Tuple<bool, string> ValidateEmployeeCanProcessPayment(int employeeId)
        {
            var empState = this.ClientInterface.GetEmployeeState(employeeId);
            if (empState == null)
            {
                return new Tuple<bool, string>(false, Resources.Messages.EmployeeStateNoLongerValidForPaymentApplication);
            }

            if (!empState.IsClockedIn)
            {
                return new Tuple<bool, string>(false, Resources.Messages.EmployeeNotClockedIn);
            }

            if (empState.IsOnBreak)
            {
                return new Tuple<bool, string>(false, Resources.Messages.EmployeeOnBreak);
            }

            var employee = this.ClientInterface.GetEmployee(employeeId);
            if (employee == null || employee.IsDeleted)
            {
                return new Tuple<bool, string>(false, Resources.Messages.EmployeeNotFound);
            }

            if (employee.Terminated)
            {
                return new Tuple<bool, string>(false, Resources.Messages.EmployeeTerminated);
            }

            return new Tuple<bool, string>(true, string.Empty);
        }

        /// <summary>
        /// Adjusts the tip on an earlier sale. The original transaction id, ticket number,
        /// reference number and order id come from AdditionalData written when the sale was
        /// recorded. A missing transaction id or ticket number declines before anything is sent,
        /// while a blank reference number is passed on as it is.
        /// </summary>
        public override PaymentDeviceAdjustResult AdjustTip(AdjustTipRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.AdditionalData, nameof(request.AdditionalData));
            Guard.ArgumentNotNull(request.PaymentDeviceListener, nameof(request.PaymentDeviceListener));

            var termid = this.ClientInterface.CurrentTerminalId;
            var termidstring = termid.ToString();
            var referenceNumber = GetValue(request.AdditionalData, PaymentDeviceField.ResponseUniqueKey);
            var galdeNoTicketNum = GetValue(request.AdditionalData, PaymentDeviceField.PaymentDeviceReferenceNumber);
            var originTrasactionId = GetValue(request.AdditionalData, PaymentDeviceField.TenderReference);

            var orderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);

            var amount = request.Amount;

            if (string.IsNullOrWhiteSpace(originTrasactionId) || string.IsNullOrWhiteSpace(galdeNoTicketNum))
            {
                return new PaymentDeviceAdjustResult(PaymentDeviceResultCode.Decline,
                    Properties.Resources.UnableToAdjustTipAmount);
            }

            // The listener must implement IBraraVoPaymentDeviceListener, or the cast throws
            // InvalidCastException.
            var listener = (IBraraVoPaymentDeviceListener)request.PaymentDeviceListener;

            // POSID and CCTID are both the current terminal id. The transaction total is set to
            // the sale plus tip.
            var adjTipReq = new BraraVoAdjustTipRequest
            {
                POSID = termidstring,
                CCTID = termidstring, APPID = "1",
                TransAmountDetails_TransactionTotal = (amount + request.TipAmount),
                ReferenceNumber = referenceNumber,
                TransAmountDetails_TipAmount = request.TipAmount, OrigGaldeNoTicketNum = galdeNoTicketNum,
                OrigTransactionIdentifier = originTrasactionId
            };
            var response = listener.AdjustTip(adjTipReq);
            // The receipt is printed before the reply is checked, so a declined or failed adjust
            // still produces an ADJUST receipt.
            this.PrintReceipt("ADJUST", adjTipReq, response, orderId);
            // Success needs a reply with transaction detail data and code "00000". Otherwise the
            // decline carries the device's text, or "AdjustTip failed." when no reply or no text
            // came back.
            if (response?.TransDetailsData?.TransDetailData == null ||
                response.ResponseCode != "00000")
            {
                return new PaymentDeviceAdjustResult(PaymentDeviceResultCode.Decline,
                    response?.ResponseText ?? "AdjustTip failed.");
            }

            // The returned tip must parse as a decimal, or the adjust declines with
            // CannotAdjustPayment.
            if (!decimal.TryParse(response.TransDetailsData?.TransDetailData?.TipAmount, out var paymentTipAmount))
            {
                return new PaymentDeviceAdjustResult(PaymentDeviceResultCode.Decline,
                    Properties.Resources.CannotAdjustPayment);
            }
            // The result of this parse is ignored, so an approved total that cannot be read
            // becomes 0 in the result.
            decimal.TryParse(response.TransDetailsData?.TransDetailData?.TotalApprovedAmount, out var paymentApprovedAmount);
            GetCardType(response.TransDetailsData.TransDetailData.CardType, out var cardType, out var paymentType,
                out var posPaymentType);
            var additionalData = new NameValuePairs();
            // The reply's card fields are packed under the request's reference number and returned
            // to the caller.
            this.SetAdditionalDataForCreditCard(additionalData, response, adjTipReq.ReferenceNumber);
            var result = PaymentDeviceResultCode.Accept;

            if (response.ResponseCode != "00000")
            {
                result = PaymentDeviceResultCode.Decline;
                return new PaymentDeviceAdjustResult(result, response.ResponseText,
                    additionalData);
            }
            // The accepted result reports the sale amount without the tip. For example, amount 20
            // with tip 3 is sent as total 23 but reported as 20, together with the original
            // reference number and the device's approved total.
            return new PaymentDeviceAdjustResult(result, amount,
                referenceNumber,
                paymentApprovedAmount, additionalData);
        }

        /// <summary>
        /// Voids an earlier transaction. The ticket number and original transaction id are read
        /// from AdditionalData through PaymentDevicePacker, and the total sent is amount plus tip,
        /// so 20 and 3 give 23. Unlike AdjustTip, this method needs the listener to be the concrete
        /// BraraVoPaymentDeviceListener class.
        /// </summary>
        public override PaymentDeviceVoidResult Void(VoidRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDeviceListener, "request.PaymentDevice");

            var listener = (BraraVoPaymentDeviceListener)request.PaymentDeviceListener;
            var orderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);

            var voidReq = new BraraVoVoidRequest
            {
                POSID = this.ClientInterface.CurrentTerminalId.ToString(),
                CCTID = this.ClientInterface.CurrentTerminalId.ToString(),
                APPID = "1",
                TransAmountDetails_TransactionTotal = (request.Amount + request.TipAmount),
                OrigGaldeNoTicketNum = PaymentDevicePacker.GetPayAtTableNumber(request.AdditionalData),
                OrigTransactionIdentifier = PaymentDevicePacker.GetOriginTransactionId(request.AdditionalData),
                TransAmountDetails_TipAmount = request.TipAmount
            };
            var response = listener.Void(voidReq);

            GetCardType(response.TransDetailsData.TransDetailData.CardType, out var cardType, out var paymentType,
                out var posPaymentType);
            var additionalData = new NameValuePairs();
            this.SetAdditionalDataForCreditCard(additionalData, response, voidReq.ReferenceNumber);
            PaymentDeviceResultCode result = PaymentDeviceResultCode.Accept;
            // The VOID receipt is printed before the response code is checked, so it is also
            // printed for declines.
            this.PrintReceipt("VOID", voidReq, response, orderId);

            // Any code other than "00000" marks the void as declined. The device's text is
            // returned as the message in both cases, together with the card data.
            if (response.ResponseCode != "00000")
            {
                result = PaymentDeviceResultCode.Decline;
            }

            return new PaymentDeviceVoidResult(result, message: response.ResponseText, additionalData: additionalData);
        }

        /// <summary>
        /// Reprints a sale receipt without contacting the device. It rebuilds a request and a
        /// response from the AdditionalData keys written by SetAdditionalDataForTransactionData and
        /// the card packer.
        /// </summary>
        public override void PrintTransactionReceipt(PrintPayload printPayload)
        {
            // TransactionAmount must be present and parse as a decimal, because decimal.Parse
            // throws otherwise.
            var transRequest = new BraraVoTransRequest
            {
                POSID = printPayload.AdditionalData.GetValue(PaymentDeviceField.ResponsePOSID.ToString()),
                CCTID = printPayload.AdditionalData.GetValue(PaymentDeviceField.ResponseCCTID.ToString()),
                APPID = "1",
                TransAmountDetails_TransactionTotal = decimal.Parse(printPayload.AdditionalData.GetValue(PaymentDeviceField.TransactionAmount.ToString()))
            };

            // The stored TransactionAmount fills both the approved amount and the transaction
            // amount. ResponseCode is fixed at "00000", the same success code that adjust and void
            // check for.
            var transDetailsData = new TransDetailData()
            {
                TransactionIdentifier = printPayload.AdditionalData.GetValue(PaymentDeviceField.TenderReference.ToString()),
                TotalApprovedAmount = printPayload.AdditionalData.GetValue(PaymentDeviceField.TransactionAmount.ToString()),
                ApprovalCode = printPayload.AdditionalData.GetValue(PaymentDeviceField.ResponseAuthorization.ToString()),
                CardNumber = PaymentDevicePacker.GetAccountNumber(printPayload.AdditionalData),
                CardType = printPayload.AdditionalData.GetValue(PaymentDeviceField.PaymentDeviceTransactionCardType.ToString()),
                TransactionTypeCode = printPayload.AdditionalData.GetValue(PaymentDeviceField.ResponseCardHolderName.ToString()),
                CardEntryMode = printPayload.AdditionalData.GetValue(PaymentDeviceField.PaymentDeviceTransactionCardEntryMode.ToString()),
                TransactionAmount = printPayload.AdditionalData.GetValue(PaymentDeviceField.TransactionAmount.ToString()),
                TipAmount = printPayload.AdditionalData.GetValue(PaymentDeviceField.ResponseTipAmount.ToString()),
                ResponseCode = "00000",
                TransactionResponseText = printPayload.AdditionalData.GetValue(PaymentDeviceField.DataBlockFiller5.ToString()),
                CustomerName = printPayload.AdditionalData.GetValue(PaymentDeviceField.ResponseCardHolderName.ToString()),
                SignatureReceiptFlag = printPayload.AdditionalData.GetValue(PaymentDeviceField.ResponseSignatureRequired.ToString()),
                EMVData = printPayload.AdditionalData.GetValue(PaymentDeviceField.PaymentDeviceTransactionData.ToString())
            };

            var transResponse = new BraraVoTransResponse
            {
                BatchNumber = printPayload.AdditionalData.GetValue(PaymentDeviceField.BatchNumber.ToString()),
                POSID = printPayload.AdditionalData.GetValue(PaymentDeviceField.ResponsePOSID.ToString()),
                CCTID = printPayload.AdditionalData.GetValue(PaymentDeviceField.ResponseCCTID.ToString()),
                APPID = "1",
                GaldeNoTicketNum = printPayload.AdditionalData.GetValue(PaymentDeviceField.PaymentDeviceReferenceNumber.ToString()),
                TransDetailsData = new TransDetailsData
                {
                    TransDetailData = transDetailsData
                }
            };

            // Printed as a SALE receipt under the payload's order id.
            this.PrintReceipt(ReceiptType.SALE.ToString(), transRequest, transResponse, printPayload.OrderId.ToString());
        }
    }
}
