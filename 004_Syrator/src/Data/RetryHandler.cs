/*
 * Runs a database operation, or just opens a connection, retrying on SQL errors classed as
 * transient with exponential backoff between attempts. Do and OpenOrRetry share one loop: each
 * attempt first reopens the connection if it is closed or broken, a non-transient error closes the
 * connection and is rethrown at once, and a transient error is logged and waited out through
 * PrepareRetry. After MaxRetries retries the next transient failure is logged as an error and
 * rethrown. Faults count as transient when any SqlError number is defined in
 * SqlServerTransientErrors or the inner Win32 error is one of two timeout codes.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;

namespace Syrator.Data
{
    /// <summary>
    /// For handling database transient exceptions commonly seen in the cloud or defined environments.
    /// </summary>
    public class RetryHandler : IRetryHandler
    {
        /// <summary>
        /// Base backoff of 5000 ms, doubled for each retry.
        /// </summary>
        public static readonly int WaitIntervalStep = (int)TimeSpan.FromSeconds(5).TotalMilliseconds;

        public static readonly int MaxRetries = 5;

        /// <summary>
        /// Upper bound on a single wait in milliseconds; the logger-only constructor sets it to
        /// 60000.
        /// </summary>
        private readonly int _maxWaitInterval;
        private readonly ILogger<RetryHandler> _logger;

        public RetryHandler(ILogger<RetryHandler> logger)
            : this((int)TimeSpan.FromMinutes(1).TotalMilliseconds, logger)
        {
        }

        public RetryHandler(
            int maxWaitInterval,
            ILogger<RetryHandler> logger)
        {
            _maxWaitInterval = maxWaitInterval;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public T Do<T>(
            Func<T> dbOperation,
            string commandText,
            IDbConnection connection)
        {
            int count = 0;
            bool shouldRetry = false;
            T result = default(T);
            Exception originalException = null;

            // Recorded before any attempt so that reconnects can switch back to this database.
            var databaseName = connection.Database;

            do
            {
                // With MaxRetries 5 this is true only on the sixth attempt, so there are at most
                // six attempts and five waits.
                bool throwOnFailure = count == MaxRetries;

                try
                {
                    ConnectAsRequired(connection, databaseName);

                    result = dbOperation();

                    // Success leaves the loop at once, so the result comes from exactly one
                    // successful call.
                    break;
                }
                catch (SqlException e)
                {
                    if (!IsTransientFault(e))
                    {
                        DisconnectAsRequired(connection);

                        throw;
                    }
                    // Only the first transient error is kept, so the final log entry reports how
                    // the trouble began rather than how it ended.
                    originalException = originalException ?? e;

                    if (throwOnFailure)
                    {
                        _logger.LogError(e,
                            $"RetryHandler aborting after {MaxRetries} retries of " +
                            $"OP: '{{Operation}}', PROC: '{{Procedure}}', DB: '{{Database}} COMMAND: {{Command}} " +
                            $"Error: {originalException}",
                            dbOperation.Method.Name, e.Procedure ?? string.Empty, connection?.Database ?? string.Empty, commandText ?? string.Empty);

                        DisconnectAsRequired(connection);

                        throw;
                    }

                    shouldRetry = PrepareRetry(dbOperation.Method.Name, commandText, connection, count, originalException, e);
                }
            } while (shouldRetry && count++ < MaxRetries);

            // Reached only through the break after success, since every failing path either loops
            // or rethrows.
            return result;
        }

        public void OpenOrRetry(IDbConnection connection)
        {
            int count = 0;
            bool shouldRetry = false;
            Exception originalException = default(Exception);

            var databaseName = connection.Database;

            do
            {
                bool throwOnFailure = count == MaxRetries;

                try
                {
                    ConnectAsRequired(connection, databaseName);

                    break;
                }
                catch (SqlException e)
                {
                    if (!IsTransientFault(e))
                    {
                        DisconnectAsRequired(connection);

                        throw;
                    }
                    originalException = originalException ?? e;

                    if (throwOnFailure)
                    {
                        _logger.LogError(e,
                            $"RetryHandler aborting after {MaxRetries} retries of OP:{{Operation}}, DB:{{Database}} " +
                            $"Error: {originalException}",
                            "SqlConnection.Open()", connection?.Database ?? string.Empty);

                        DisconnectAsRequired(connection);

                        throw;
                    }

                    shouldRetry = PrepareRetry("SqlConnection.Open()", "n/a", connection, count, originalException, e);
                }
            } while (shouldRetry && count++ < MaxRetries);
        }

        private void ConnectAsRequired(
            IDbConnection connection,
            string databaseName)
        {
            // A broken connection is closed first so that the Closed check below reopens it.
            if (connection != null && connection.State == ConnectionState.Broken)
            {
                connection.Close();
            }

            if (connection != null && connection.State == ConnectionState.Closed)
            {
                connection.Open();
                // Open connects to the database named by the connection string, so the database
                // recorded earlier is restored when one was known.
                if (!string.IsNullOrEmpty(databaseName))
                {
                    connection.ChangeDatabase(databaseName);
                }
            }
        }

        private void DisconnectAsRequired(
            IDbConnection connection)
        {
            if (connection != null && connection.State != ConnectionState.Closed)
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Determines if a command can be retried after a transient fault has occurred.
        /// </summary>
        /// <remarks>
        /// Included side effects are
        /// - Wait timer before retries are attempted with an exponential backoff calculation
        /// - Logging of issues to the registered logger
        /// </remarks>
        private bool PrepareRetry(string opName, string commandText, IDbConnection connection, int retries, Exception originalException, SqlException e)
        {
            // With the default cap the waits are 5000, 10000, 20000, 40000 ms, then 60000 ms in
            // place of 80000 for retry 4.
            int waitIntervalExponentialBackoff = Math.Min(GetWaitTimeExp(retries), _maxWaitInterval);

            // A warning is logged on the first retry, or when the error's message or stored
            // procedure differs from the first error's; repeats of the same error get only the
            // information entry below.
            if (retries == 0
                || originalException?.Message != e?.Message
                || (
                    originalException != null
                    && e != null
                    && originalException is SqlException
                    && e.Procedure != null
                    &&
                    (
                        (originalException as SqlException)?.Procedure != null
                        && !(originalException as SqlException).Procedure.Equals(e.Procedure)
                     )
                  )
               )
            {
                _logger.LogWarning(
                       e,
                       $"RetryHandler detected a Transient Error during retry #:{retries} of " +
                       $"OP: '{{Operation}}', PROC:'{{Procedure}}', DB:'{{Database}}', COMMAND: {{Command}} " +
                       $"Error:{(originalException ?? e)}",
                       opName, e.Procedure ?? string.Empty, connection?.Database ?? string.Empty, commandText ?? string.Empty);
            }

            _logger.LogInformation(
                $"RetryHandler attempting retry #{retries + 1} after {waitIntervalExponentialBackoff}ms " +
                $"OP:'{{Operation}}', Proc:'{{Procedure}}', DB:'{{Database}}'",
                opName, e.Procedure ?? string.Empty, connection?.Database ?? string.Empty);

            // Blocks the calling thread for the whole wait.
            Thread.Sleep(waitIntervalExponentialBackoff);

            // Always true, so the loop in the caller ends only on success or on a rethrow.
            return true;
        }

        private int GetWaitTimeExp(int retryCount)
        {
            // 2^retryCount times 5000 ms, for example retry 3 gives 8 × 5000 = 40000 ms before the
            // cap is applied.
            return (int)Math.Pow(2, retryCount) * WaitIntervalStep;
        }

        private bool IsTransientFault(SqlException sqlException)
        {
            if (sqlException == null)
                return false;

            // Any single error in the collection with a listed number makes the whole exception
            // transient.
            foreach (SqlError error in sqlException.Errors)
            {
                if (Enum.IsDefined(typeof(SqlServerTransientErrors), error.Number))
                {
                    return true;
                }
            }

            // Timeouts reported by the operating system beneath the SQL client are also treated as
            // transient.
            if (sqlException.InnerException is System.ComponentModel.Win32Exception win32Exception)
            {
                const int WAIT_TIMEOUT = 0x102;
                const int ERROR_SEM_TIMEOUT = 0x121;

                switch (win32Exception.NativeErrorCode)
                {
                    case WAIT_TIMEOUT:
                        return true;
                    case ERROR_SEM_TIMEOUT:
                        return true;
                }
            }

            return false;
        }
    }
}
