using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Extensions.Logging;
using Pos.Windows.Exceptions;

namespace Pos.Windows.Common
{
    /// <summary>
    /// Runs a call to the register service again when it fails, so that a charge already approved
    /// by a card processor or device is not left off the order by a passing fault. A
    /// ClientException is the service's own refusal and is not retried; any other failure is
    /// tried up to three times, after which all failures are thrown together as an
    /// AggregateException (the callers void the charge then).
    /// </summary>
    public class RetryHelper
    {
        private const int MaxAttempts = 3;
        private static readonly TimeSpan RetryDelay = TimeSpan.FromMilliseconds(500);
        private readonly ILogger _logger;

        public RetryHelper(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The message says what is being done (e.g. "Updating the payment on the order...") and
        /// goes into the log with each failed attempt.
        /// </summary>
        public T Execute<T>(Func<T> action, string message)
        {
            var failures = new List<Exception>();
            for (var attempt = 1; attempt <= MaxAttempts; attempt++)
            {
                try
                {
                    return action();
                }
                catch (ClientException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    failures.Add(ex);
                    _logger?.LogWarning(ex, $"{message} Attempt {attempt} of {MaxAttempts} failed.");
                    if (attempt < MaxAttempts)
                    {
                        Thread.Sleep(RetryDelay);
                    }
                }
            }

            throw new AggregateException(message, failures);
        }
    }
}
