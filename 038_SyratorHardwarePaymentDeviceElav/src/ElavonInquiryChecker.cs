/*
 * Decides whether a follow-up inquiry confirmed an Elavon transaction by picking the most recent
 * matching response and checking its gateway response message. IsInquirySuccessful wraps that
 * response in an Inquiry and logs "no record" and "host down" conditions through the injected
 * logger. Those logs are only for diagnosis; the answer rests on the message text alone.
 */
using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    internal class ElavonInquiryChecker : IElavonInquiryChecker
    {
        private readonly IElavonLogger _elavonLogger;

        public ElavonInquiryChecker(IElavonLogger elavonLogger)
        {
            _elavonLogger = elavonLogger;
        }

        private bool HostDownResponse(Inquiry inquiry)
        {
            // A missing inquiry counts as host down, so an empty or unmatched response list logs a
            // host down error.
            if (inquiry == null)
            {
                return true;
            }

            var gatewayResponseMessage = inquiry.GatewayResponseMessage;

            if (string.IsNullOrWhiteSpace(gatewayResponseMessage))
            {
                return false;
            }

            // Case-insensitive substring check without the asterisk and full stop, unlike the
            // exact constants used in IsInquirySuccessful.
            gatewayResponseMessage = gatewayResponseMessage.Trim().ToUpperInvariant();

            var slrErrors = new[] { "SLR COMMUNICATIONS ERROR", "SLR SWITCH TIMEOUT" };

            if (slrErrors.Any(t => gatewayResponseMessage.Contains(t)))
            {
                return true;
            }

            return false;
        }

        public bool IsInquirySuccessful(string orderId, List<BaseElavonRequestResponse> responseObjects, string[] expectedResponseTypes, int? transactionReferenceNumber)
        {
            // A response matches when its TransactionType is one of expectedResponseTypes and its
            // reference number is equal; a null reference number matches only null. LastOrDefault
            // takes the latest match.
            var reversal = responseObjects?
                .LastOrDefault(t => t != null && expectedResponseTypes.Contains(t.TransactionType)
                && t.TransactionReferenceNumber == transactionReferenceNumber);

            var inquiry = reversal == null ? null : new Inquiry(reversal);

            // Neither logging check changes the return value.
            if (NoRecordFound(inquiry))
            {
                _elavonLogger.LogInformation(orderId, "No record found");
            }

            if (HostDownResponse(inquiry))
            {
                _elavonLogger.LogInformation(orderId, "Host down error");
            }

            string responseValue = inquiry?.GetField(ElavonFields.GatewayResponseMessage);

            // No matching response, or no message in it, means the inquiry is not successful.
            if (responseValue == null)
            {
                return false;
            }

            var result = !new List<string>
            {
                ElavonFieldValues.GatewayResponseMessage_SlrSwitchTimeout,
                ElavonFieldValues.GatewayResponseMessage_SlrCommunicationError,
                ElavonFieldValues.GatewayResponseMessage_CardStillPresent,
                ElavonFieldValues.GatewayResponseMessage_SlrBusy
            }.Any(i => responseValue.Contains(i));

            return result;
        }

        private bool NoRecordFound(Inquiry inquiry)
        {
            if (inquiry?.GatewayResponseMessage == ElavonFieldValues.NoRecordsFound)
            {
                return true;
            }

            return false;
        }
    }
}
