/*
 * Builds Polly retry policies for ADSDK requests: a response matching the caller's predicate is
 * retried up to retryCount times, each wait one second longer than the last, and each retry is
 * logged with the response text.
 */
using Microsoft.Extensions.Logging;
using Polly;
using System;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Policies
{
    /// <summary>
    ///  Implementation of IBraraVoRequestPolicyProvider for ADSDK
    /// </summary>
    public class ADSDKRequestPolicyProvider : IBraraVoRequestPolicyProvider
    {
        private ILogger _logger;

        public ADSDKRequestPolicyProvider(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<ADSDKRequestPolicyProvider>();
        }

        /// <summary>
        /// Retruns the Braravo Request policy for ADSDK
        /// </summary>
        public Policy<T2> GetBraraVoRequestPolicy<T1, T2>(Func<T2, bool> predicate, int retryCount) where T1 : BraraVoBaseRequest where T2 : BraraVoBaseResponse
        {
            // The delay equals the attempt number in seconds: with retryCount 3 the waits are 1, 2
            // and 3 seconds, after which the last result is returned even if it still matches.
            return Policy.HandleResult<T2>(r => predicate(r)).WaitAndRetry(retryCount,
                count => TimeSpan.FromSeconds(count),
                (result, time, count, context) => _logger.LogInformation($"Received {result.Result?.ResponseText} response. Retrying attempt {count} with a delay of {time.Seconds} seconds."));
        }
    }
}
