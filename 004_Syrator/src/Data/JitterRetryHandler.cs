using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace Syrator.Data
{
	/// <summary>
	///memberof:IRetryHandler
	///summary:An IRetryHandler implementation that provides the Jitter Algorithm.Initially the actual delay is similar to a BackOff algorithm then continues to decrease.
	/// </summary>
	public class JitterRetryHandler : IRetryHandler
	{
		/// <summary>
		/// Both the first attempt and the retries are counted, so a persistent transient fault runs
		/// the operation MaxRetries + 1 times before it rethrows.
		/// </summary>
		public readonly int MaxRetries = 5;

		public readonly int MaxRetryTimeLimit = 60;


		private readonly ILogger<JitterRetryHandler> _logger;
		private readonly Random _randomNumberGenerator;
		/// <summary>
		/// Holds the last delay, so each new delay is bounded by three times the previous one; the
		/// value is shared by all calls on this instance.
		/// </summary>
		private double _jitterMillisecondSeed;
		private readonly TimeSpan _jitterMinDelay;
		private readonly int _jitterMaxMillisecondDelay;

		public JitterRetryHandler(ILogger<JitterRetryHandler> logger)
			: this((int)TimeSpan.FromSeconds(12).TotalMilliseconds, logger)
		{
		}

		public JitterRetryHandler(int maxWaitInterval, ILogger<JitterRetryHandler> logger)
		{
			_logger = logger ?? throw new ArgumentNullException("logger");
			_randomNumberGenerator = new Random();
			_jitterMillisecondSeed = 0;
			_jitterMinDelay = TimeSpan.FromSeconds(1);
			_jitterMaxMillisecondDelay = maxWaitInterval;
		}

		public T Do<T>(Func<T> dbOperation, string commandText, IDbConnection connection)
		{
			var retries = 0;
			var allowRetry = false;
			var result = default(T);
			var originalException = (Exception)null;

			// The database name is captured before the first attempt, so a reopened connection
			// returns to the same database and not the connection-string default.
			var databaseName = connection.Database;

			do {
				// Checked before the attempt, so the attempt with retries equal to MaxRetries is
				// the last one.
				var willExceedRetries = retries == MaxRetries;
				try {
					ConnectAsRequired(connection, databaseName);

					// Try the operation, which fails when grossly busy: The Azure SQL gateway rejects new dwon level connectios
					// to SQL Instances when resource utilization rates are exceeded. 
					result = dbOperation();
					break;
				} catch (SqlException e) {
					// if the exception is not transient rethrow; we want to rethrow from this point so as not to lose the
					// SQL stacktrace (and perhaps sproc)
					if (!IsTransientFault(e)) {
						// Any fault that is not transient closes the connection before it is
						// rethrown.
						DisconnectAsRequired(connection);
						throw;
					}

					// store the exception for surfacing to caller.
					originalException = originalException ?? e;

					// If the retry count has expired, log an error and rethrow
					if (willExceedRetries) {
						_logger.LogError(
							exception: e,
							message: $"RetryHandler aborting after {MaxRetries} retries of " +
									 "OP: '{Operation}', PROC: '{Procedure}', DB: '{Database} COMMAND: {Command} " +
									 $"Error: {originalException}",
							(dbOperation.Method.Name),
							(e.Procedure ?? string.Empty),
							(connection?.Database ?? string.Empty),
							(commandText ?? String.Empty));

						DisconnectAsRequired(connection);

						throw;
					} else {
						allowRetry = PrepareRetry(dbOperation.Method.Name, commandText, connection, retries, originalException, e);
					}
				}

				if (allowRetry) {
					retries++;
				}
			} while (allowRetry && retries <= MaxRetries);

			return result;
		}

		public void OpenOrRetry(IDbConnection connection)
		{
			var retries = 0;
			var allowRetry = false;
			var originalException = (Exception)null;

			var databaseName = connection.Database;

			do {
				var willExceedRetries = retries == MaxRetries;
				try {
					ConnectAsRequired(connection, databaseName);
					break;
				} catch (SqlException e) {
					// if the exception is not transient rethrow; we want to rethrow from this point so as not to lose the
					// SQL stacktrace (and perhaps sproc)
					if (!IsTransientFault(e)) {
						DisconnectAsRequired(connection);
						throw;
					}

					// store the exception for surfacing to caller.
					originalException = originalException ?? e;

					// If the retry count has expired, log an error and rethrow
					if (willExceedRetries) {
						_logger.LogError(
							exception: e,
							message: $"RetryHandler aborting after {MaxRetries} retries of OP:{{Operation}}, DB:{{Database}} " +
									 $"Error: {originalException}",
							("SqlConnection.Open()"),
							(connection?.Database ?? string.Empty));
						DisconnectAsRequired(connection);
						throw;
					} else {
						allowRetry = PrepareRetry("SqlConnection.Open()", "n/a", connection, retries, originalException, e);
					}
				}

				if (allowRetry) {
					retries++;
				}
			} while (allowRetry && retries <= MaxRetries);
		}

		private void ConnectAsRequired(IDbConnection connection, string databaseName)
		{
			// A broken connection is closed first so that the Closed check below reopens it.
			if (connection?.State == ConnectionState.Broken) {
				connection.Close();
			}

			if (connection?.State == ConnectionState.Closed) {
				connection.Open();
				connection.ChangeDatabase(databaseName);
			}
		}

		private void DisconnectAsRequired(IDbConnection connection)
		{
			if (connection?.State != ConnectionState.Closed) {
				connection?.Close();
			}
		}

		private bool PrepareRetry(string opName, string commandText, IDbConnection connection, int retries,
			Exception originalException, SqlException e)
		{
			var timeLimiterRetryGrowthMilliseconds = GetJitterBackoff();
			// This value holds milliseconds despite its name; it truncates the delay to a whole
			// number of milliseconds.
			var timeLimiterRetryGrowthSeconds = (int)timeLimiterRetryGrowthMilliseconds.TotalMilliseconds;

			// When retrying don't repeat the same diagnostic traces during the retry operation; however if the exception has changed then generate the diagnostics.
			var originalSqlException = originalException as SqlException;
			// Warns on the first retry, or when the error message or the procedure changes, so a
			// repeated error does not flood the log.
			if (retries == 0 || originalException?.Message != e?.Message
				|| (originalSqlException != null && e != null && e.Procedure != null
					&& originalSqlException.Procedure != null
					&& !originalSqlException.Procedure.Equals(e.Procedure)))
			{
				_logger.LogWarning(e, $"RetryHandler detected a Transient Error during retry #:{retries} of " +
				                      "OP: '{Operation}', PROC:'{Procedure}', DB:'{Database}', COMMAND: {Command} " +
				                      $"Error:{originalException ?? e}",
					opName,
					e.Procedure ?? string.Empty,
					connection?.Database ?? string.Empty,
					commandText ?? string.Empty);
			}

			_logger.LogInformation($"RetryHandler attempting retry #{retries + 1} after {timeLimiterRetryGrowthSeconds}ms " +
				                   "OP:'{Operation}', Proc:'{Procedure}', DB:'{Database}'",
				opName,
				e.Procedure ?? string.Empty,
				connection?.Database ?? string.Empty);

			// Blocks the calling thread for the whole delay.
			Thread.Sleep(timeLimiterRetryGrowthSeconds);
			return true;
		}

		private bool IsTransientFault(SqlException sqlException)
		{
			if (sqlException != null) {
				foreach (SqlError ediErr in sqlException.Errors) {
					// A fault is transient when any error number is defined in
					// SqlServerTransientErrors.
					if (Enum.IsDefined(typeof(SqlServerTransientErrors), ediErr.Number)) {
						return true;
					}
				}

				var win32Exception = sqlException.InnerException as System.ComponentModel.Win32Exception;
				if (win32Exception != null) {
					// These are Win32 native codes on the inner exception that are also treated as
					// transient.
					switch (win32Exception.NativeErrorCode) {
					case 258:
						return true;
					case 289:
						return true;
					}
				}
			}

			return false;
		}

		private TimeSpan GetJitterBackoff()
		{
			if (_jitterMillisecondSeed == 0) {
				_jitterMillisecondSeed = _jitterMinDelay.TotalMilliseconds;
			}

			// Example with the defaults: the seed starts at 1000, so the first delay falls between
			// 1000 and 3000 ms and the cap never exceeds 12000 ms.
			var cap = Math.Min(_jitterMaxMillisecondDelay, _jitterMillisecondSeed * 3);
			_jitterMillisecondSeed = Uniform(_jitterMinDelay.TotalMilliseconds, cap);
			return TimeSpan.FromMilliseconds(_jitterMillisecondSeed);
		}

		private double Uniform(double a, double b)
		{
			// When the cap equals the minimum, the range is empty and the minimum is returned.
			if (a == b) {
				return a;
			}

			return a + (b - a) * _randomNumberGenerator.NextDouble();
		}
	}
}
