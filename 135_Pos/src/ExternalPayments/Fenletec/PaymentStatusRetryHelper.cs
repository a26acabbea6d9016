/*
 * Polls the Fenletec client for a payment's status until it reports the given success or failure
 * status or the time limit (20 seconds by default) runs out, starting attempts about 3 seconds
 * apart. Each attempt's outcome, whether the client's reply or a caught exception's message, is
 * wrapped in a new PaymentStatusResult, and the last one built is returned.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Fenletec;
using Pos.Loyalty.Fenletec.Client;

namespace Pos.ExternalPayments.Fenletec
{
    public class PaymentStatusRetryHelper : IPaymentStatusRetryHelper
    {
        private readonly IFenletecClient _fenletecClient;
        private readonly ILogger<PaymentStatusRetryHelper> _logger;
        private int _retryDelayMS = 3 * 1000; // default wait time is 3 seconds
        /// <summary>
        /// Read once, when GetPaymentStatus creates its cancellation source, so changes only affect
        /// later calls.
        /// </summary>
        protected int _timeoutLimitMS = 20 * 1000; // default wait time is 20 seconds

        public PaymentStatusRetryHelper(IFenletecClient fenletecClient,
            ILoggerFactory loggerFactory)
        {
            _fenletecClient = fenletecClient;
            _logger = loggerFactory?.CreateLogger<PaymentStatusRetryHelper>();
        }

        public Pos.Loyalty.Fenletec.PaymentStatusResult GetPaymentStatus(string paymentReferenceId, Pos.Loyalty.Core.LocalRequestInfo localInfo,
            string successStatus, string failureStatus)
        {
            Pos.Loyalty.Fenletec.PaymentStatusResult fenletecTransactionStatus = null;
            var iPunchApiCount = 0;
            // The token is checked only at the loop top, so a client call or sleep already under
            // way can run past the limit.
            var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(_timeoutLimitMS));
            var cancellationToken = cts.Token;

            while (!cancellationToken.IsCancellationRequested)
            {
                var watch = new Stopwatch();
                watch.Start();

                iPunchApiCount++;
                _logger?.LogInformation($"Fenletec GetPaymentStatus attempt#{iPunchApiCount} to confirm Fenletec payment status for referenceId {paymentReferenceId}");

                try
                {
                    var payment = _fenletecClient.GetPaymentStatus(paymentReferenceId, localInfo);

                    fenletecTransactionStatus = new Pos.Loyalty.Fenletec.PaymentStatusResult()
                    {
                        Status = payment?.Status,
                        Message = payment?.ResponseMessage,
                        PaymentTransactionId = payment?.PaymentTransactionId
                    };
                }
                catch (Exception ex)
                {
                    _logger?.LogError(ex, $"Fenletec payment error in PaymentStatusRetryHelper");

                    // Only Message is set here, so Status is null and polling goes on unless a
                    // status argument is itself null.
                    fenletecTransactionStatus = new Pos.Loyalty.Fenletec.PaymentStatusResult()
                    {
                        Message = ex.Message
                    };
                }

                // Status is lowercased before comparing, so the expected statuses must be passed
                // in lower case to match.
                if (fenletecTransactionStatus?.Status?.ToLower() == successStatus)
                    break;
                
                if (fenletecTransactionStatus?.Status?.ToLower() == failureStatus)
                    break;

                watch.Stop();
                // The call's own time is subtracted: a 1200 ms call leaves a 1800 ms wait, and a
                // call over 3000 ms gives none.
                var waitTime = _retryDelayMS - (int)watch.ElapsedMilliseconds;

                if (waitTime > 0)
                    Wait(waitTime);
            }

            // May be a pending or error result when time ran out, so callers must check Status.
            return fenletecTransactionStatus;
        }

        /// <summary>
        /// Virtual so a subclass can replace the blocking sleep.
        /// </summary>
        protected virtual void Wait(int durationMS)
        {
            Thread.Sleep(durationMS);
        }
    }
}
