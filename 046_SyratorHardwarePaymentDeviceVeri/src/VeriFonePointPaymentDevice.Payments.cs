/*
 * Carries out the payment operations of the terminal driver. Each public method reads its inputs
 * from the caller's property bag, builds a request document and sends it through the shared
 * _client. It then turns the reply into a PaymentDeviceResult, whose ResultData the Process
 * helpers fill. Initialize must run first, because it points _client at the terminal's address and
 * port. Sale is the only operation that recovers from a lost reply. Gift card activation and
 * reload wrap their single request in a session of their own.
 */
namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    using Syrator.Hardware.PaymentDevice.Core;
    using Payment.Common;
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;

    /// <summary>
    /// The transaction half of the device: start-up, sale, void, adjust and the gift card
    /// operations, sent over the same PAYMENT requests the other half builds.
    /// </summary>
    public partial class VeriFonePointPaymentDevice
    {
        /// <summary>
        /// A new array is built on each read, so changing a returned array does not affect what the
        /// driver reports next time.
        /// </summary>
        public override IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes => new[]
        {
            PaymentDevicePaymentType.Credit, PaymentDevicePaymentType.Debit, PaymentDevicePaymentType.Gift, PaymentDevicePaymentType.Ebt
        };

        /// <summary>
        /// Points the hardware client at the terminal of the settings and keeps the charity
        /// round-up option. The terminal itself is first reached by the next request.
        /// </summary>
        public override PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag)
        {
            var tcpIpAddress = GetOptional<string>(propertyBag, PaymentDeviceField.TcpIpAddress);
            // The port must be stored as a ushort. A boxed int does not match ushort?, so it reads
            // as missing and Initialize fails.
            var port = GetOptional<ushort?>(propertyBag, PaymentDeviceField.Port);
            // Both the address and the port are needed. A blank address or a missing port fails
            // before the client is touched.
            if (string.IsNullOrWhiteSpace(tcpIpAddress) || port == null)
            {
                return new PaymentDeviceResult(PaymentDeviceResultCode.Failure);
            }

            _client.Initialize(tcpIpAddress, port.Value);
            // A missing or non-bool entry leaves round-up off.
            IsDonationRoundUpEnabled = GetOptional<bool>(propertyBag, PaymentDeviceField.CharityRoundUp);
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// A CAPTURE, or an AUTH when pre-authorization is on. When the reply is lost, the
        /// terminal's last transaction tells whether the sale went through.
        /// </summary>
        public override PaymentDeviceResult Sale(IDictionary<string, object> propertyBag)
        {
            // Only TransactionAmount is passed to UnpackParameters as required. The other inputs
            // are optional and take their defaults when absent.
            var unpackedParameters = UnpackParameters(propertyBag, PaymentDeviceField.TransactionAmount);
            unpackedParameters.PaymentType = GetOptional<PaymentDevicePaymentType>(propertyBag, PaymentDeviceField.PaymentType);
            unpackedParameters.UseManualEntry = GetOptional<bool>(propertyBag, PaymentDeviceField.UseManualEntry);
            unpackedParameters.AdditionalTenderName = GetOptional<string>(propertyBag, PaymentDeviceField.Tender);
            // Gift payments are never pre-authorized. With the option on, a Credit sale sends AUTH
            // and a Gift sale still sends CAPTURE.
            var preAuthorize = GetOptional<bool>(propertyBag, PaymentDeviceField.IncludePreAuthorizationTransactions)
                               && unpackedParameters.PaymentType != PaymentDevicePaymentType.Gift;

            var document = preAuthorize ? CreateAuthRequest(unpackedParameters.TransactionAmount) : CreateCaptureRequest(unpackedParameters);
            XDocument responseDocument;
            PaymentDeviceResult result;
            try
            {
                // Sales name the primary port explicitly, while Void and Adjust use the client's
                // default overload.
                responseDocument = _client.SendRequest(document, CommunicationPortType.Primary);
                // Both the captured code and the approved code are passed as accepted results.
                result = ProcessResponse(responseDocument, new int[] { ResultCode.Captured, ResultCode.Approved });
            }
            catch (System.IO.IOException)
            {
                // A lost connection does not settle the outcome. The recovery helper supplies both
                // the reply and the result, and the steps below then work on whatever it returned.
                responseDocument = HandleLastTransactionTimeoutRetries(unpackedParameters, null, out result);
            }

            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                // Only the sale path asks for the transaction amount to be checked.
                ProcessCaptureResponse(responseDocument, result, checkTransactionAmount: true);
                // The terminal's reply holds none of these; the client reads them all.
                new PaymentDevicePackager(result.ResultData)
                    .Pack(PaymentDeviceField.BatchNumber, null)
                    .Pack(PaymentDeviceField.CardLabel, null)
                    .Pack(PaymentDeviceField.CardSchemeId, null)
                    .Pack(PaymentDeviceField.CvmResults, null)
                    .Pack(PaymentDeviceField.EmvData, null)
                    .Pack(PaymentDeviceField.SignatureRequired, null);
            }

            // Print data is processed whatever the outcome, so declined sales pass through it too.
            ProcessPrintDataResponse(responseDocument, result);
            return result;
        }

        public override PaymentDeviceResult Void(IDictionary<string, object> propertyBag)
        {
            var requiredFields = new[] { PaymentDeviceField.PaymentType, PaymentDeviceField.TransactionId, PaymentDeviceField.TransactionAmount };
            // The payment type, transaction id and amount must all be present, and all three go
            // straight into the void request.
            var unpackedParameters = UnpackParameters(propertyBag, requiredFields);

            var document = CreateVoidRequest(unpackedParameters.PaymentType, unpackedParameters.TransactionId, unpackedParameters.TransactionAmount);
            var responseDocument = _client.SendRequest(document);
            // Only the voided code counts as success here.
            var result = ProcessResponse(responseDocument, ResultCode.Voided);
            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                ProcessVoidResponse(responseDocument, result);
                // The cardholder is taken from the terminal's reply.
                new PaymentDevicePackager(result.ResultData).Pack(PaymentDeviceField.Cardholder, GetElementValue<string>(responseDocument, ElementName.Cardholder));
            }

            ProcessPrintDataResponse(responseDocument, result);
            return result;
        }

        /// <summary>
        /// Captures the authorized transaction again with its tip (CAPTURE with CTROUTD).
        /// </summary>
        public override PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag)
        {
            var requiredFields = new[] { PaymentDeviceField.PaymentType, PaymentDeviceField.TipAmount, PaymentDeviceField.TransactionAmount, PaymentDeviceField.TransactionId };
            // The tip, the amount and the transaction id are all required. They are sent together
            // so the terminal can capture the earlier transaction again.
            var unpackedParameters = UnpackParameters(propertyBag, requiredFields);

            var document = CreateAdjustRequest(unpackedParameters.PaymentType, unpackedParameters.TipAmount, unpackedParameters.TransactionAmount, unpackedParameters.TransactionId);
            var responseDocument = _client.SendRequest(document);
            var result = ProcessResponse(responseDocument, new int[] { ResultCode.Captured, ResultCode.Approved });
            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                ProcessAdjustResponse(responseDocument, result);
            }

            // Unlike Sale and Void, Adjust processes no print data.
            return result;
        }

        public PaymentDeviceResult GiftCardActivate(IDictionary<string, object> propertyBag)
        {
            return GiftCardValueRequest(propertyBag, CreateGiftCardActivateRequest);
        }

        public PaymentDeviceResult GiftCardReload(IDictionary<string, object> propertyBag)
        {
            return GiftCardValueRequest(propertyBag, CreateGiftCardReloadRequest);
        }

        public PaymentDeviceResult GiftCardSale(IDictionary<string, object> propertyBag)
        {
            // Gift sales share Sale, which skips pre-authorization when the bag's payment type is
            // Gift.
            return Sale(propertyBag);
        }

        /// <summary>
        /// Adjust, cash-out and refund of gift cards always throw NotSupportedException.
        /// </summary>
        public PaymentDeviceResult GiftCardAdjust(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GiftCardCashOut(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GiftCardRefund(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Activation and reload: in a session of their own for the order, as the balance check.
        /// </summary>
        private PaymentDeviceResult GiftCardValueRequest(IDictionary<string, object> propertyBag, Func<string, decimal, bool, XDocument> createRequest)
        {
            // UseManualEntry is required here, unlike in Sale.
            var requiredFields = new[] { PaymentDeviceField.AccountNumber, PaymentDeviceField.TransactionAmount, PaymentDeviceField.UseManualEntry };
            var unpackedParameters = UnpackParameters(propertyBag, requiredFields);
            // The order id may be of any type, and its string form becomes the invoice. For
            // example, 1234L gives "1234", and a missing id gives "0".
            var invoice = (GetOptional<object>(propertyBag, "OrderId") ?? 0L).ToString();

            // The session is opened with the invoice and with swipe-ahead off. It is closed right
            // after the single request, before the reply is interpreted.
            base.BeginSession(new PaymentDevicePackager()
                .Pack(PaymentDeviceField.Invoice, invoice)
                .Pack(PaymentDeviceField.SwipeAheadEnabled, false).PropertyBag);
            var responseDocument = _client.SendRequest(createRequest(unpackedParameters.AccountNumber, unpackedParameters.TransactionAmount, unpackedParameters.UseManualEntry));
            base.EndSession(null, false);

            // Completed is accepted here in addition to captured and approved.
            var result = ProcessResponse(responseDocument, new int[] { ResultCode.Captured, ResultCode.Approved, ResultCode.Completed });
            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                ProcessGiftResponse(responseDocument, result);
                // The reply's invoice takes precedence over the one sent. A missing routing id is
                // stored as an empty string rather than null.
                new PaymentDevicePackager(result.ResultData)
                    .Pack(PaymentDeviceField.AmountApproved, GetElementValue<decimal>(responseDocument, ElementName.ApprovedAmount))
                    .Pack(PaymentDeviceField.InvoiceNumber, GetElementValue<string>(responseDocument, ElementName.Invoice) ?? invoice)
                    .Pack(PaymentDeviceField.RetreivalReferenceNumber, GetElementValue<string>(responseDocument, ElementName.TransactionRoutingId) ?? string.Empty);
            }

            return result;
        }

        private static T GetOptional<T>(IDictionary<string, object> propertyBag, PaymentDeviceField field)
        {
            // The enum member's name is the key, so bag entries must be stored under the
            // PaymentDeviceField names.
            return GetOptional<T>(propertyBag, field.ToString());
        }

        private static T GetOptional<T>(IDictionary<string, object> propertyBag, string name)
        {
            // A null bag, a missing key or a value of another type all yield default(T), that is
            // false, 0 or null. For example, a port stored as the int 8080 is not a ushort? and
            // reads as null.
            return propertyBag != null && propertyBag.TryGetValue(name, out var value) && value is T typed ? typed : default(T);
        }
    }
}
