/*
 * Polls the Fenletec2 client for one payment reference until its status matches the success or
 * failure value, or until the _timeoutLimitMS token (20000 ms by default) expires. Attempts start
 * about _retryDelayMS apart. Each attempt yields a PaymentStatusResult, and an exception yields
 * one holding only its message. The last result is returned whatever ended the loop, so callers
 * must inspect Status. Wait is virtual so a subclass can replace the sleep.
 */
using Microsoft.Extensions.Logging;
using Pos.ExternalPayments;
using System;
using System.Diagnostics;
using System.Threading;

using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec2;
using Pos.Loyalty.Fenletec2.Client;
using Fenletec.PosLib.Common.Enums;
using System.Collections.Generic;

namespace Pos.ExternalPayments.Fenletec2
{
    public class PaymentStatusRetryHelper : IPaymentStatusRetryHelper
    {       
        private readonly IFenletec2Client _fenletec2Client;
        private readonly ILogger<PaymentStatusRetryHelper> _logger;

        private int _retryDelayMS = 3000;
        protected int _timeoutLimitMS = 20000;

        public PaymentStatusRetryHelper(IFenletec2Client fenletecClient, ILoggerFactory loggerFactory)
        {
            _fenletec2Client = fenletecClient;
            _logger = loggerFactory?.CreateLogger<PaymentStatusRetryHelper>();
        }

        public PaymentStatusResult GetPaymentStatus(string paymentReferenceId, LocalRequestInfo localInfo, string successStatus, string failureStatus)
        {
            PaymentStatusResult paymentFinalResult = null;
            int count = 0;
            
            // The token is only checked at the top of the loop, so a slow call or wait can overrun
            // the limit by one attempt. If it is already cancelled before the first pass, null is
            // returned.
            var cancellationToken = new CancellationTokenSource(TimeSpan.FromMilliseconds(_timeoutLimitMS)).Token;
            while (!cancellationToken.IsCancellationRequested)
            {
                var sw = new Stopwatch();
                sw.Start();
                
                count += 1;
                _logger?.LogInformation($"Fenletec GetPaymentStatus attempt#{count} to confirm Fenletec payment status for referenceId {paymentReferenceId}");
                
                try
                {
                    var parameterDictionary = new Dictionary<PaymentLookupParameter, string>()
                    {
                        { PaymentLookupParameter.PAYMENT_REFERENCE_ID, paymentReferenceId }
                    };

                    
                    // When no record carries this reference, paymentResult is null and the result
                    // has a null Status, so polling continues.
                    var paymentResult = _fenletec2Client.GetPaymentStatus(parameterDictionary)?.Data.Find(x => x.PaymentReferenceId == paymentReferenceId);
                    paymentFinalResult = new PaymentStatusResult()
                    {
                        Status = paymentResult?.Status,
                        Message = paymentResult?.ResponseMessage,
                        PaymentTransactionId = paymentResult?.PaymentTransactionId
                    };
                }
                catch (Exception ex)
                {
                    _logger?.LogError(ex, $"Fenletec payment error in PaymentStatusRetryHelper");
                    paymentFinalResult = new PaymentStatusResult()
                    {
                        Message = ex.Message
                    };
                }
                

                // Only the returned status is lower-cased, so successStatus and failureStatus must
                // be passed in lower case to match.
                if (paymentFinalResult?.Status?.ToLower() == successStatus)
                    break;
                if (paymentFinalResult?.Status?.ToLower() == failureStatus)
                    break;

                sw.Stop();

                // The delay counts from the start of the attempt: a call taking 1200 ms leaves a
                // 1800 ms wait, and one taking 3500 ms retries at once.
                var waitTime = _retryDelayMS - (int)sw.ElapsedMilliseconds;
                if (waitTime > 0)
                    Wait(waitTime);
            }

            return paymentFinalResult;
        }
        
        protected virtual void Wait(int durationMS)
        {
            Thread.Sleep(durationMS);
        }

    }
}
