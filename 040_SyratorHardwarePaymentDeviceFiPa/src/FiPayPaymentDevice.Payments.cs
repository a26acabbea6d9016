/*
 * Implements the transaction side of the FiPay terminal. Each public call unpacks a property bag,
 * builds a typed request through NewRequest, which parses the store and terminal numbers, and
 * fills in amounts in cents and a new invoice number. It then hands the request to Transact for
 * card tenders, GiftTransact for gift cards, or ProcessRequest directly for a balance check. Any
 * reply other than Approved goes to ProcessFailedRequest. An approved reply is repacked under
 * PaymentDeviceField names, with the request's invoice returned as the authorization number, which
 * a later Void sends back as OriginalInvoice. UploadOrderDetails keeps the last order shown in
 * OrderDetails and sends only the difference.
 */
using Payment.Common;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.FiPay.Constants;
using Syrator.Hardware.PaymentDevice.FiPay.Requests;
using Syrator.Hardware.PaymentDevice.FiPay.Responses;
using System;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.FiPay
{
    /// <summary>
    /// The transaction half of the device: sale, refund, void, the gift card requests and the order
    /// display, each one comma-separated request (command 100) answered by the terminal.
    /// </summary>
    public partial class FiPayPaymentDevice
    {
        /// <summary>
        /// The command of a transaction request (076's FIPAY_TRAN_CMDS.CMD_REQUEST); the terminal
        /// answers it with 101 (CMD_RESPONSE).
        /// </summary>
        public const int TransactionCommand = 100;

        /// <summary>
        /// The command of the order display request (076's FIPAY_TRAN_CMDS.CMD_PROMPTDATAREQ).
        /// </summary>
        public const int OrderDisplayCommand = 150;

        /// <summary>
        /// No device manager is offered for this terminal.
        /// </summary>
        public override IPaymentDeviceManager Manager => null;

        /// <summary>
        /// Builds a new array on every read, so callers may keep or change it freely.
        /// </summary>
        public override IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes => new[]
        {
            PaymentDevicePaymentType.Credit, PaymentDevicePaymentType.Debit, PaymentDevicePaymentType.Gift
        };

        /// <summary>
        /// Manual entry changes two things together, the transaction type and the Options flag, so
        /// the terminal sees a consistent keyed sale.
        /// </summary>
        public override PaymentDeviceResult Sale(IDictionary<string, object> propertyBag)
        {
            var bag = new PaymentDevicePackager(propertyBag);
            var manualEntry = bag.Unpack<bool>(PaymentDeviceField.UseManualEntry);
            var request = NewRequest<FiPaySaleRequest>(bag,
                manualEntry ? FiPayTransactionTypeRequest.ManualEntrySale : FiPayTransactionTypeRequest.Sale);
            // The payment type enum is turned into its name string before GetValidPaymentType maps
            // it.
            request.DebitCredit = GetValidPaymentType(bag.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType).ToString());
            request.Amount = Cents(bag.Unpack<decimal>(PaymentDeviceField.RequestedAmount));
            // Every request gets a fresh invoice from the order id; this invoice, not a terminal
            // reference, is what the result returns as the authorization number.
            request.Invoice = GenerateUniqueInvoiceNumber(OrderIdOf(propertyBag));
            request.Options = manualEntry ? FiPayTransactionOptions.Manual : string.Empty;
            // Sale and Void ask for print data, while Refund passes false and so returns no print
            // data or application identifier.
            return Transact<FiPaySaleRequest, FiPaySaleResponse>(request, request.Invoice, bag, propertyBag, true);
        }

        /// <summary>
        /// Same as Sale but with no manual-entry choice; the refunded amount comes from
        /// RequestedAmount.
        /// </summary>
        public override PaymentDeviceResult Refund(IDictionary<string, object> propertyBag)
        {
            var bag = new PaymentDevicePackager(propertyBag);
            var request = NewRequest<FiPayRefundRequest>(bag, FiPayTransactionTypeRequest.Refund);
            request.DebitCredit = GetValidPaymentType(bag.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType).ToString());
            request.Amount = Cents(bag.Unpack<decimal>(PaymentDeviceField.RequestedAmount));
            request.Invoice = GenerateUniqueInvoiceNumber(OrderIdOf(propertyBag));
            return Transact<FiPayRefundRequest, FiPayRefundResponse>(request, request.Invoice, bag, propertyBag, false);
        }

        /// <summary>
        /// Voids the transaction whose invoice the client hands back as its authorization number.
        /// </summary>
        public override PaymentDeviceResult Void(IDictionary<string, object> propertyBag)
        {
            var bag = new PaymentDevicePackager(propertyBag);
            var request = NewRequest<FiPayVoidRequest>(bag, FiPayTransactionTypeRequest.Void);
            request.DebitCredit = GetValidPaymentType(bag.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType).ToString());
            // The authorization number handed back is the invoice that Transact returned for the
            // original sale; the void itself still gets a new invoice.
            request.OriginalInvoice = bag.Unpack<string>(PaymentDeviceField.AuthorizationNumber);
            request.Invoice = GenerateUniqueInvoiceNumber(OrderIdOf(propertyBag));
            return Transact<FiPayVoidRequest, FiPayVoidResponse>(request, request.Invoice, bag, propertyBag, true);
        }

        /// <summary>
        /// Gift card requests force the Giftcard card type and take the account number from the bag
        /// instead of a card read.
        /// </summary>
        public PaymentDeviceResult GiftCardActivate(IDictionary<string, object> propertyBag)
        {
            var bag = new PaymentDevicePackager(propertyBag);
            var request = NewRequest<FiPayGiftCardActivateRequest>(bag, FiPayTransactionTypeRequest.GiftcardActivate);
            request.DebitCredit = FiPayCardType.Giftcard;
            request.Account = bag.Unpack<string>(PaymentDeviceField.AccountNumber);
            request.Amount = Cents(bag.Unpack<decimal>(PaymentDeviceField.RequestedAmount));
            request.Invoice = GenerateUniqueInvoiceNumber(OrderIdOf(propertyBag));
            return GiftTransact(request, request.Invoice, propertyBag);
        }

        public PaymentDeviceResult GiftCardReload(IDictionary<string, object> propertyBag)
        {
            var bag = new PaymentDevicePackager(propertyBag);
            var request = NewRequest<FiPayGiftCardReloadRequest>(bag, FiPayTransactionTypeRequest.GiftcardReload);
            request.DebitCredit = FiPayCardType.Giftcard;
            request.Account = bag.Unpack<string>(PaymentDeviceField.AccountNumber);
            request.Amount = Cents(bag.Unpack<decimal>(PaymentDeviceField.RequestedAmount));
            request.Invoice = GenerateUniqueInvoiceNumber(OrderIdOf(propertyBag));
            return GiftTransact(request, request.Invoice, propertyBag);
        }

        public PaymentDeviceResult GiftCardSale(IDictionary<string, object> propertyBag)
        {
            var bag = new PaymentDevicePackager(propertyBag);
            var request = NewRequest<FiPayGiftCardSaleRequest>(bag, FiPayTransactionTypeRequest.GiftcardSale);
            request.DebitCredit = FiPayCardType.Giftcard;
            request.Account = bag.Unpack<string>(PaymentDeviceField.AccountNumber);
            request.Amount = Cents(bag.Unpack<decimal>(PaymentDeviceField.RequestedAmount));
            request.Invoice = GenerateUniqueInvoiceNumber(OrderIdOf(propertyBag));
            return GiftTransact(request, request.Invoice, propertyBag);
        }

        /// <summary>
        /// A cash-out sends no amount, so the terminal decides the value.
        /// </summary>
        public PaymentDeviceResult GiftCardCashOut(IDictionary<string, object> propertyBag)
        {
            var bag = new PaymentDevicePackager(propertyBag);
            var request = NewRequest<FiPayGiftCardCashOutRequest>(bag, FiPayTransactionTypeRequest.GiftcardCashOut);
            request.DebitCredit = FiPayCardType.Giftcard;
            request.Account = bag.Unpack<string>(PaymentDeviceField.AccountNumber);
            request.Invoice = GenerateUniqueInvoiceNumber(OrderIdOf(propertyBag));
            return GiftTransact(request, request.Invoice, propertyBag);
        }

        /// <summary>
        /// Reuses the card void request but routes it through GiftTransact, and unlike a card void
        /// it sends the amount.
        /// </summary>
        public PaymentDeviceResult GiftCardVoid(IDictionary<string, object> propertyBag)
        {
            var bag = new PaymentDevicePackager(propertyBag);
            var request = NewRequest<FiPayVoidRequest>(bag, FiPayTransactionTypeRequest.Void);
            request.DebitCredit = FiPayCardType.Giftcard;
            request.OriginalInvoice = bag.Unpack<string>(PaymentDeviceField.AuthorizationNumber);
            request.Amount = Cents(bag.Unpack<decimal>(PaymentDeviceField.RequestedAmount));
            request.Invoice = GenerateUniqueInvoiceNumber(OrderIdOf(propertyBag));
            return GiftTransact(request, request.Invoice, propertyBag);
        }

        /// <summary>
        /// Not routed through GiftTransact, because only the balance response type carries
        /// RemainingBalance.
        /// </summary>
        public PaymentDeviceResult GiftCardCheckBalance(IDictionary<string, object> propertyBag)
        {
            var bag = new PaymentDevicePackager(propertyBag);
            var orderId = OrderIdOf(propertyBag);
            var request = NewRequest<FiPayGiftCardCheckBalanceRequest>(bag, FiPayTransactionTypeRequest.BalanceInquiry);
            request.DebitCredit = FiPayCardType.Giftcard;
            request.Account = bag.Unpack<string>(PaymentDeviceField.AccountNumber);
            request.Invoice = GenerateUniqueInvoiceNumber(orderId);
            var response = ProcessRequest<FiPayGiftCardCheckBalanceRequest, FiPayGiftCardCheckBalanceResponse>(request, "", orderId);
            // A declined or failed inquiry goes through the same failure path as a transaction.
            if (response.ActionCode != FiPayActionCode.Approved)
            {
                return ProcessFailedRequest(response.ActionCode, response);
            }

            // The amount is converted from cents, for example 2500 becomes 25.00, and the new
            // invoice is returned as the authorization number.
            var result = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, response.MaskedCardNumber ?? string.Empty)
                .Pack(PaymentDeviceField.TokenizedAccountNumber, response.MaskedCardNumber ?? string.Empty)
                .Pack(PaymentDeviceField.TransactionAmount, response.Amount / 100m)
                .Pack(PaymentDeviceField.CurrentBalance, response.RemainingBalance)
                .Pack(PaymentDeviceField.AuthorizationNumber, request.Invoice)
                .Pack(PaymentDeviceField.CardType, FiPayCardType.Giftcard)
                .PropertyBag;
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, result);
        }

        /// <summary>
        /// Gift card adjust and refund are not supported and throw straight away.
        /// </summary>
        public PaymentDeviceResult GiftCardAdjust(IDictionary<string, object> propertyBag) => throw new NotSupportedException();

        public PaymentDeviceResult GiftCardRefund(IDictionary<string, object> propertyBag) => throw new NotSupportedException();

        /// <summary>
        /// Shows the order's lines on the terminal: only the new lines when items were added, else
        /// the screen is cleared and the whole order shown again.
        /// </summary>
        public override PaymentDeviceResult UploadOrderDetails(IDictionary<string, object> propertyBag)
        {
            // The bag has to hold the order details, the store number and the terminal number, and
            // both numbers must be numeric.
            var bag = new PaymentDevicePackager(propertyBag);
            var orderDetails = bag.Unpack<IPaymentDeviceOrderDetails>(PaymentDeviceField.OrderedDetails);
            // Discounts are optional; when the entry is missing or is not a sequence of order
            // items, null is passed to the helper.
            propertyBag.TryGetValue(AdditionalDataFields.Discounts, out var discounts);
            var storeNumber = bag.Unpack<string>(PaymentDeviceField.MerchantNumber);
            var terminalNumber = bag.Unpack<string>(PaymentDeviceField.TerminalId);

            // Compares the new details with the last ones shown; a null change means nothing on
            // screen would differ, so success is returned without talking to the terminal.
            var change = FiPayLineItemDisplayHelper.GetLineItemOperation(orderDetails, OrderDetails, discounts as IEnumerable<IPaymentDeviceOrderItem>);
            if (change == null)
            {
                return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null);
            }

            // Marks the session as live again before anything is shown, so a display that follows
            // an ended session is treated as a new one.
            SessionEnded = false;
            if (change.ClearScreen)
            {
                // Runs when the helper decides the lines cannot simply be appended, for example
                // after an item was removed, so the whole order is redrawn.
                ClearScreen(storeNumber, terminalNumber);
            }

            // Always an Add, because a redraw has already cleared the screen and a partial update
            // only appends lines.
            var request = new FiPayUploadOrderDetailsRequest
            {
                Command = OrderDisplayCommand,
                StoreNumber = Convert.ToInt32(storeNumber),
                TerminalNumber = Convert.ToInt32(terminalNumber),
                Prompt = FiPayLineItemDisplayOptions.Prompt,
                Header = FiPayLineItemDisplayOptions.Header,
                LabelsValues = FiPayLineItemDisplayHelper.GetTaxAndTotal(orderDetails),
                PosItemsOptions = FiPayPosItemOptions.Add,
                LineItemText = change.FiPayLineItem.LineItemText,
                AdditionalLineItemText = change.FiPayLineItem.AdditionalLineItemText
            };
            // Convert.ToInt32 above throws FormatException on a non-numeric number and is not
            // caught here.
            var response = ProcessRequest<FiPayUploadOrderDetailsRequest, FiPayUploadOrderDetailsResponse>(request, "", orderDetails.OrderId.ToString());
            if (response.Result != FiPayUploadOrderDetailsResult.Success)
            {
                return ProcessFailedRequest(response.ActionCode, response);
            }

            // The snapshot is updated only after the terminal accepts the lines, so after a
            // failure the next call compares against what is really on screen.
            OrderDetails = orderDetails;
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null);
        }

        /// <summary>
        /// Batch close and summary need no terminal call and always report success.
        /// </summary>
        public override PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag) => new PaymentDeviceResult(PaymentDeviceResultCode.Success, null);

        public override PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag) => new PaymentDeviceResult(PaymentDeviceResultCode.Success, null);

        public override PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag) => throw new NotSupportedException();

        public override PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag) => throw new NotSupportedException();

        public override PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag) => throw new NotSupportedException();

        public override PaymentDeviceResult GetCustomerEmailAddress(IDictionary<string, object> propertyBag) => throw new NotSupportedException();

        public override PaymentDeviceResult GetCustomerPhoneNumber(IDictionary<string, object> propertyBag) => throw new NotSupportedException();

        public override PaymentDeviceResult Register(IDictionary<string, object> propertyBag) => throw new NotSupportedException();

        public override PaymentDeviceResult Unregister(IDictionary<string, object> propertyBag) => throw new NotSupportedException();

        /// <summary>
        /// The header shared by every transaction request; a null store or terminal number becomes
        /// 0, and a non-numeric one throws.
        /// </summary>
        private T NewRequest<T>(PaymentDevicePackager bag, string transactionType) where T : FiPayBaseRequest, new()
        {
            return new T
            {
                Command = TransactionCommand,
                StoreNumber = Convert.ToInt32(bag.Unpack<string>(PaymentDeviceField.MerchantNumber)),
                TerminalNumber = Convert.ToInt32(bag.Unpack<string>(PaymentDeviceField.TerminalId)),
                TransactionType = transactionType
            };
        }

        /// <summary>
        /// Sends a card transaction and packs the approved reply under the names the client reads;
        /// the request's invoice goes back as the authorization number, by which a void finds it.
        /// </summary>
        private PaymentDeviceResult Transact<TRequest, TResponse>(TRequest request, string invoice, PaymentDevicePackager bag,
            IDictionary<string, object> propertyBag, bool withPrintData)
            where TRequest : FiPayBaseRequest, new()
            where TResponse : FiPaySaleResponse, new()
        {
            // Whatever the response type, only Approved continues; every other action code is
            // turned into a failure result.
            var response = ProcessRequest<TRequest, TResponse>(request, "", OrderIdOf(propertyBag));
            if (response.ActionCode != FiPayActionCode.Approved)
            {
                return ProcessFailedRequest(response.ActionCode, response);
            }

            // A missing masked number becomes an empty string, so the Substring below never sees
            // null.
            var cardNumber = response.MaskedCardNumber ?? string.Empty;
            // The requested amount is echoed back as the caller supplied it, or 0 when it is
            // absent.
            propertyBag.TryGetValue(PaymentDeviceField.RequestedAmount.ToString(), out var requested);
            // Last4Digits keeps the end of the masked number, so "************1234" gives "1234",
            // and one shorter than four characters is kept whole. TransactionAmount turns cents
            // into currency, for example 1999 becomes 19.99.
            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, cardNumber)
                .Pack(PaymentDeviceField.TokenizedAccountNumber, cardNumber)
                .Pack(PaymentDeviceField.Last4Digits, cardNumber.Length >= 4 ? cardNumber.Substring(cardNumber.Length - 4) : cardNumber)
                .Pack(PaymentDeviceField.TransactionAmount, response.Amount / 100m)
                .Pack(PaymentDeviceField.RequestedAmount, requested ?? 0m)
                .Pack(PaymentDeviceField.AuthorizationNumber, invoice)
                .Pack(PaymentDeviceField.ResponseText, response.AuthCode ?? string.Empty)
                .Pack(PaymentDeviceField.CardType, FiPayCardHelper.GetSyratorCardType(response.CardType))
                .Pack(PaymentDeviceField.PaymentType, GetSyratorPaymentType(response.TenderType))
                .Pack(PaymentDeviceField.TipAmount, 0m)
                .Pack(PaymentDeviceField.MerchantNumber, bag.Unpack<string>(PaymentDeviceField.MerchantNumber))
                .Pack(PaymentDeviceField.ExpirationDate, response.ExpiryDate ?? string.Empty)
                .Pack(PaymentDeviceField.CardEntryMethod, response.Options ?? string.Empty)
                .Pack(PaymentDeviceField.CardData, response.CardToken ?? string.Empty)
                .Pack(PaymentDeviceField.Cardholder, string.Empty);
            // Only the calls that ask for print data get the receipt data and the application
            // identifier taken from it.
            if (withPrintData)
            {
                var printData = ValidatePrintData(response.ProductInfo);
                packager.Pack(PaymentDeviceField.PrintData, printData)
                    .Pack(PaymentDeviceField.ApplicationIdentifier, ExtractAID(printData));
            }

            var result = packager.PropertyBag;
            // Date and time have no PaymentDeviceField, so they are written straight into the
            // result dictionary under FiPay's own keys.
            result[FiPayAdditionalDataField.TransactionDate] = response.TransactionDate ?? string.Empty;
            result[FiPayAdditionalDataField.TransactionTime] = response.TransactionTime ?? string.Empty;
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, result);
        }

        /// <summary>
        /// The shared path of the gift card calls: expiry, card data and cardholder are always
        /// blank, and the card type is always Giftcard.
        /// </summary>
        private PaymentDeviceResult GiftTransact<TRequest>(TRequest request, string invoice, IDictionary<string, object> propertyBag)
            where TRequest : FiPayBaseRequest, new()
        {
            var response = ProcessRequest<TRequest, FiPayGiftResponse>(request, "", OrderIdOf(propertyBag));
            if (response.ActionCode != FiPayActionCode.Approved)
            {
                return ProcessFailedRequest(response.ActionCode, response);
            }

            var result = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, response.MaskedCardNumber ?? string.Empty)
                .Pack(PaymentDeviceField.TokenizedAccountNumber, response.MaskedCardNumber ?? string.Empty)
                .Pack(PaymentDeviceField.TransactionAmount, response.Amount / 100m)
                .Pack(PaymentDeviceField.AuthorizationNumber, invoice)
                .Pack(PaymentDeviceField.CardType, FiPayCardType.Giftcard)
                .Pack(PaymentDeviceField.ExpirationDate, string.Empty)
                .Pack(PaymentDeviceField.CardEntryMethod, response.Options ?? string.Empty)
                .Pack(PaymentDeviceField.CardData, string.Empty)
                .Pack(PaymentDeviceField.Cardholder, string.Empty)
                .PropertyBag;
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, result);
        }

        /// <summary>
        /// A missing or null order id becomes an empty string, which is then used for the invoice
        /// and for the request log.
        /// </summary>
        private static string OrderIdOf(IDictionary<string, object> propertyBag)
        {
            propertyBag.TryGetValue(AdditionalDataFields.OrderId, out var orderId);
            return orderId?.ToString() ?? string.Empty;
        }

        // The terminal takes amounts in cents, with no decimal point.
        private static int Cents(decimal amount) => (int)Math.Round(amount * 100m);
    }
}
