/*
 * Queues or immediately runs journal-entry uploads for a register. Execute wraps the private
 * upload method in a TriggerJob and hands it to the producer-consumer, while ExecuteNow runs the
 * same job on the caller's thread. The data access is supplied later through SetDataAccess, so
 * uploads that run before it is set only log an error and send nothing. Exceptions from enqueuing
 * or from an immediate run are logged, not rethrown. Disposing also disposes the
 * producer-consumer.
 */
using Microsoft.Extensions.Logging;
using Pos.Register.Interfaces.DataAccess;
using Pos.Register.StateSynchronization.Interfaces;
using System;

namespace Pos.Register.StateSynchronization.Triggers
{
    public abstract class JournalUploadTrigger : IJournalUploadTrigger
    {
        /// <summary>
        /// Not readonly because SetDataAccess assigns it after construction, and it is read
        /// whenever a job runs, which may be on the consumer thread.
        /// </summary>
        private IDataAccess _dataAccess;
        private bool _disposed;
        private readonly ILogger<IJournalUploadTrigger> _logger;
        private readonly ITriggerProducerConsumer _producerConsumer;
        private readonly IStateSynchronizationClient _stateSynchronizationClient;

        protected JournalUploadTrigger(
            ILogger<IJournalUploadTrigger> logger,
            ITriggerProducerConsumer producerConsumer,
            IStateSynchronizationClient stateSynchronizationClient)
        {
            _logger = logger;
            _producerConsumer = producerConsumer;
            _stateSynchronizationClient = stateSynchronizationClient;
        }

        /// <summary>
        /// Uploads journal entries to ISFS on this register
        /// </summary>
        /// <param name="logMessage">Log message from caller to better trace</param>
        public virtual void Execute(string logMessage = "")
        {
            try
            {
                // The job captures UploadJournalEntries, so _dataAccess is read when the job runs,
                // not when it is queued.
                _producerConsumer.AddTriggerJob(new TriggerJob(UploadJournalEntries, logMessage));
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to add job to consumer");
            }
        }

        public virtual void ExecuteNow(string logMessage = "")
        {
            try
            {
                _producerConsumer.RunTriggerJobNow(new TriggerJob(UploadJournalEntries, logMessage));
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Job ran with error");
            }
        }

        public void StopConsumingJobs()
        {
            _producerConsumer.Stop();
        }

        public void SetDataAccess(IDataAccess dataAccess)
        {
            _dataAccess = dataAccess;
        }

        /// <summary>
        /// Uploads journal entries to ISFS on this register
        /// </summary>
        private void UploadJournalEntries(string message)
        {
            if (_dataAccess == null)
            {
                _logger.LogError("DataAccess has not been set, unable to send journal entries.");
            }
            else
            {
                _stateSynchronizationClient.SendJournalEntries(_dataAccess, message);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // This trigger takes ownership of the producer-consumer it was given, so disposing
                // it here also stops that instance's consumer.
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
