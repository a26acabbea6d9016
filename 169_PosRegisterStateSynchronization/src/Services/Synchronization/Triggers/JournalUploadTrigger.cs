/*
 * Queues journal-upload work onto a shared job producer/consumer and can also run an end-of-day
 * upload immediately. Execute adds two jobs: one for the regular upload and one for SQL Server.
 * ExecuteNow runs the end-of-day upload at once and rethrows if it fails. Each upload callback
 * reads a data access object supplied later through SetDataAccess, and until then it only logs an
 * error. The constructor sets the consumer's interval, and Dispose disposes the consumer.
 */
using Microsoft.Extensions.Logging;
using Pos.Register.Interfaces.DataAccess;
using Pos.Register.StateSynchronization.Resources;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers;
using System;

namespace Pos.Register.StateSynchronization.Services.Synchronization.Triggers
{
    public abstract class JournalUploadTrigger : IJournalUploadTrigger
    {
        /// <summary>
        /// Interval handed to the job consumer in the constructor; 5000 ms is five seconds.
        /// </summary>
        private const int TimeBetweenJobsInMs = 5000;

        /// <summary>
        /// Null until SetDataAccess is called; each callback checks it when its job runs, not when
        /// the job is queued.
        /// </summary>
        private IDataAccess _dataAccess;
        private bool _disposed;
        private readonly ILogger<IJournalUploadTrigger> _logger;
        private readonly IJobProducerConsumer<JournalUploadJob> _producerConsumer;
        private readonly IStateSynchronizationClient _stateSynchronizationClient;

        protected JournalUploadTrigger(ILogger<IJournalUploadTrigger> logger, IJobProducerConsumer<JournalUploadJob> producerConsumer, IStateSynchronizationClient stateSynchronizationClient)
        {
            _logger = logger;
            _producerConsumer = producerConsumer;
            _stateSynchronizationClient = stateSynchronizationClient;

            SetJobRunnerTimer();
        }

        public virtual void Execute(string logMessage = "")
        {
            // Each call queues two jobs; if adding one fails, TryAddJob logs it and the other is
            // still added.
            TryAddJob(new JournalUploadJob(UploadJournalEntries, logMessage));
            TryAddJob(new JournalUploadJob(UploadJournalEntriesToSQLServer, $"For SQL Server - {logMessage}"));
        }

        public virtual void ExecuteNow(string logMessage = "")
        {
            try
            {
                // Runs through the consumer right away instead of queuing; a false result becomes
                // an exception, so the caller always sees a failure.
                var successful = _producerConsumer.TryRunJobNow(new JournalUploadJob(UploadJournalEntriesAtEndOfDay, logMessage));
                if (!successful)
                {
                    throw new InvalidOperationException(UserMessages.EndOfDayErrorMessage);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Job ran with error");
                // The bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        private void TryAddJob(JournalUploadJob job)
        {
            try
            {
                _producerConsumer.AddJob(job);
            }
            catch (Exception e)
            {
                // Swallowed after logging, so an enqueue failure never escapes Execute.
                _logger.LogError(e, "Failed to add job to consumer");
            }
        }

        public void SetDataAccess(IDataAccess dataAccess)
        {
            _dataAccess = dataAccess;
        }

        private void SetJobRunnerTimer()
        {
            _producerConsumer.TimeInterval = TimeBetweenJobsInMs;
        }

        public void StopConsumingJobs()
        {
            _producerConsumer.Stop();
        }

        private void UploadJournalEntries(string message)
        {
            if (_dataAccess == null)
            {
                _logger.LogError("DataAccess has not been set, unable to send journal entries.");
                return;
            }

            _stateSynchronizationClient.SendJournalEntries(_dataAccess, message);
        }

        private void UploadJournalEntriesToSQLServer(string message)
        {
            if (_dataAccess == null)
            {
                _logger.LogError("DataAccess has not been set, unable to send journal entries.");
                return;
            }

            // The SQL Server path calls the client's Try method and ignores its result.
            _stateSynchronizationClient.TrySendJournalEntriesToSQLServer(_dataAccess, message);
        }

        private void UploadJournalEntriesAtEndOfDay(string message)
        {
            if (_dataAccess == null)
            {
                _logger.LogError("DataAccess has not been set, unable to send journal entries.");
                return;
            }

            _stateSynchronizationClient.SendJournalEntriesAtEndOfDay(_dataAccess, message);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The consumer is disposed only on explicit disposal; the _disposed flag makes
                // repeated calls do nothing.
                _producerConsumer.Dispose();
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
