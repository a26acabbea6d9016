/*
 * Runs queued jobs one at a time on a dedicated thread started in the constructor, pausing after
 * each job, and can also run a job directly on the caller's thread. Stop sets a flag and closes
 * the queue, and the consumer then returns on the next job it takes or when the queue empties.
 * Dispose stops the consumer and then waits for that thread to finish.
 */
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Pos.Register.StateSynchronization.Triggers
{
    public class TriggerProducerConsumer : ITriggerProducerConsumer
    {
        private const int TimeBetweenJobsInMs = 5000;
        private readonly ILogger<ITriggerProducerConsumer> _logger;
        private readonly Thread _triggerConsumerThread;
        private readonly BlockingCollection<TriggerJob> _triggerJobQueue;
        /// <summary>
        /// Volatile so the consumer thread sees a Stop made on another thread; it is checked before
        /// each job, so jobs still queued are dropped once stopping.
        /// </summary>
        private volatile bool _stopping;

        public TriggerProducerConsumer(ILogger<ITriggerProducerConsumer> logger)
        {
            _logger = logger;
            _triggerJobQueue = new BlockingCollection<TriggerJob>();
            _triggerConsumerThread = new Thread(ConsumeTriggerJob);
            _triggerConsumerThread.Start();
        }

        public void AddTriggerJob(TriggerJob triggerJob)
        {
            _triggerJobQueue.TryAdd(triggerJob);
        }

        private void ConsumeTriggerJob()
        {
            foreach (var job in _triggerJobQueue.GetConsumingEnumerable())
            {
                if (_stopping)
                {
                    return;
                }

                try
                {
                    job.JobAction(job.JobMessage);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Failed to upload JournalEntries to ISFS");
                }

                // Runs after every job, failed or not, so jobs start at least 5000 ms apart;
                // Dispose may wait up to this long in Join.
                Thread.Sleep(TimeBetweenJobsInMs);
            }
        }

        public void RunTriggerJobNow(TriggerJob triggerJob)
        {
            triggerJob.JobAction(triggerJob.JobMessage);
        }

        public void Stop()
        {
            _stopping = true;
            _triggerJobQueue.CompleteAdding();
        }

        #region IDisposable support
        private bool _disposed;
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                Stop();
                _triggerConsumerThread.Join();
            }

            _disposed = true;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable support
    }
}
