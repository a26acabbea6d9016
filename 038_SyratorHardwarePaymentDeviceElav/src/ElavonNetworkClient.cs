/*
 * Sends a serialized payment request to the device and returns the parsed replies. If the request
 * is an inquiry, it goes straight to a retry loop. Otherwise it is sent once. If that send times
 * out or the matching reply carries a communication-failure text, a Cancel is sent to the device
 * and the original request is followed up with inquiries. The serializer, communicator and inquiry
 * checker are built in the constructor and share one logger, so every step of one order logs under
 * the same orderId.
 */
using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    internal class ElavonNetworkClient : IElavonNetworkClient
    {
        /// <summary>
        /// With RETRY_LIMIT attempts and this pause after each failed one, the inquiry loop can
        /// sleep for up to 5 × 5000 ms = 25 seconds, in addition to the time spent waiting on the
        /// device.
        /// </summary>
        private const int RETRY_INTERVAL = 5000; // In Milliseconds

        private const int RETRY_LIMIT = 5;

        private readonly IElavonSerializer _elavonSerializer;
        private readonly IElavonPaymentDeviceCommunicator _elavonPaymentDeviceCommunicator;
        private readonly IElavonLogger _elavonLogger;
        private readonly IElavonInquiryChecker _elavonInquiryChecker;
        private readonly string _sslServerName;

        public ElavonNetworkClient(string address, int port, ILoggerFactory loggerFactory, string sslServerName = null)
        {
            _elavonSerializer = new ElavonSerializer();
            _elavonLogger = new ElavonLogger(loggerFactory);
            _elavonPaymentDeviceCommunicator = new ElavonPaymentDeviceCommunicator(address, port, _elavonLogger);
            _elavonInquiryChecker = new ElavonInquiryChecker(_elavonLogger);
            _sslServerName = sslServerName;
        }

        /// <summary>
        /// Sends an Inquiry built from request until the inquiry checker accepts the replies or
        /// RETRY_LIMIT attempts are used up. The inquiry text is serialized once and the same text
        /// is resent on every attempt.
        /// </summary>
        private List<BaseElavonRequestResponse> GetInquiryResponse(string orderId, BaseElavonRequestResponse request)
        {
            _elavonLogger?.LogInformation(orderId, $"Beginning logic in {nameof(GetInquiryResponse)}", null);
            var responses = new List<BaseElavonRequestResponse>();
            var inquiry = new Inquiry(request);
            inquiry.UnsetField(3);

            // A reply counts if it has the original request's type, "22" (which ElavonSerializer
            // deserializes as Inquiry) or "02" (deserialized as a Sale type).
            var expectedResponseTypes = new[] { request.TransactionType, "22", "02" };
            var serializedRequest = _elavonSerializer.Serialize(inquiry);

            var retryAttempt = 0;
            var isInquirySuccessful = false;
            while (retryAttempt < RETRY_LIMIT && !isInquirySuccessful)
            {
                retryAttempt++;
                _elavonLogger.LogInformation(orderId, $"Inquiry attempt #{retryAttempt}", null);
                var wasTimeout = false;
                // wasTimeout is reset on every attempt and not read afterwards; only the checker's
                // verdict on the replies ends the loop.
                responses = _elavonPaymentDeviceCommunicator.GetResponseFromPaymentDevice(orderId, serializedRequest, expectedResponseTypes, ref wasTimeout);
                // The checker is given the original request's reference number, so it judges the
                // replies against that request.
                isInquirySuccessful = _elavonInquiryChecker.IsInquirySuccessful(orderId, responses, expectedResponseTypes, request.TransactionReferenceNumber);

                if (!isInquirySuccessful)
                {
                    Thread.Sleep(RETRY_INTERVAL);
                    continue;
                }
            }

            // These are the responses from the last attempt, returned whether or not any attempt
            // succeeded.
            return responses;
        }

        /// <summary>
        /// Returns the device's replies for request. Any exception is logged and swallowed, so the
        /// caller gets an empty list or whatever responses were already assigned, never a thrown
        /// error.
        /// </summary>
        public List<BaseElavonRequestResponse> GetServerResponse(string orderId, BaseElavonRequestResponse request)
        {
            var responses = new List<BaseElavonRequestResponse>();
            try
            {
                if (request is Inquiry)
                {
                    _elavonLogger?.LogInformation(orderId, $"If initial request is Inquiry in {nameof(GetServerResponse)}", null);

                    return GetInquiryResponse(orderId, request);
                }

                var serializedRequest = _elavonSerializer.Serialize(request);
                // Only a reply of the request's own type is awaited on the first send.
                var expectedResponseTypes = new[] { request.TransactionType };
                var wasTimeout = false;
                responses = _elavonPaymentDeviceCommunicator.GetResponseFromPaymentDevice(orderId, serializedRequest, expectedResponseTypes, ref wasTimeout);
                // Either a read timeout or a matching reply whose gateway code or message shows a
                // link failure means the outcome is unknown, so the transaction is settled through
                // inquiries instead.
                if (wasTimeout || NeedToSendTransactionInquiry(request.TransactionType, responses, request.TransactionReferenceNumber))
                {
                    _elavonLogger?.LogInformation(orderId, $"Timed out, don't want user to continue activity on pinpad in {nameof(GetServerResponse)}", null);

                    // The Cancel is sent before the inquiry loop so the pinpad stops taking input
                    // while the outcome is looked up.
                    var cancel = new Cancel();
                    _elavonPaymentDeviceCommunicator.SendCancelRequest(orderId, _elavonSerializer.Serialize(cancel));

                    return GetInquiryResponse(orderId, request);
                }
            }
            catch (Exception exception)
            {
                _elavonLogger.LogError(orderId, $"{nameof(GetServerResponse)} Error", exception);
            }

            return responses;
        }

        /// <summary>
        /// Finds the first non-null reply with the same transaction type and reference number. It
        /// returns true only when that reply's gateway response code or message contains one of the
        /// listed failure texts; no matching reply gives false.
        /// </summary>
        private bool NeedToSendTransactionInquiry(string transactionType, List<BaseElavonRequestResponse> responseObjects, int? transactionReferenceNumber)
        {
            var response = responseObjects.FirstOrDefault(t =>
                t != null && t.TransactionType == transactionType && t.TransactionReferenceNumber == transactionReferenceNumber);
            // Case-insensitive substring test: for example, a code of "Receive Time Out" matches
            // "RECEIVE TIME OUT". A blank haystack never matches.
            bool ContainsAny(string haystack, string[] needles)
            {
                if (string.IsNullOrWhiteSpace(haystack)) return false;

                haystack = haystack.ToUpperInvariant();
                return needles.Any(needle => haystack.Contains(needle.ToUpperInvariant()));
            }

            if (response == null)
                return false;

            if (ContainsAny(response.GetField(ElavonFields.GatewayResponseCode), new[] { "COMMUNICATIONS ERROR", "COMMUNICATIONS FAILURE", "RECEIVE TIME OUT", "TRANSMISSION ERROR", "UNEXPECTED DISCONNECT", "CONNECTION RESET BY PEER" }))
                return true;

            if (ContainsAny(response.GetField(ElavonFields.GatewayResponseMessage), new[] { "SLR COMMUNICATIONS ERROR", "SLR SWITCH TIMEOUT", "SLR TRAN NOT ALLOWED" }))
                return true;

            return false;
        }
    }
}
