namespace Pos.Register.StateSynchronization
{
    using Microsoft.Extensions.Logging;
    using Pos.Register.StateSynchronization.Services.Interfaces;
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.Threading;
    using ILogger = Microsoft.Extensions.Logging.ILogger;

    /// <summary>
    /// This class adds the provided Job to the consumer Job queue and consumes it one by one.
    /// Each job provides the Action and the Response.
    /// </summary>
    public class JobProducerConsumer<T> : IJobProducerConsumer<T> where T : IJobRunner
    {
        private const int DefaultTimerInterval = 1000;
        private bool _disposed = false;
        private readonly Guid _consumerGuid;
        private readonly Thread _jobConsumerThread;
        private readonly BlockingCollection<T> _jobQueue; //// This Queue used to store job.
        private readonly ILogger _logger;
        private volatile bool _stopping;

        public int? TimeInterval { get; set; }

        public JobProducerConsumer(ILogger<IJobProducerConsumer<T>> logger)
        {
            _consumerGuid = Guid.NewGuid();
            _logger = logger;
            _jobQueue = new BlockingCollection<T>(); //// Instantiat the Job Queue.
            _jobConsumerThread = new Thread(ConsumeJob); //// When the new Consumer object will create the JobConsumer will work in the background.
            _jobConsumerThread.Name = $"JobConsumerThread_{typeof(T).Name}_{_consumerGuid}";
            // As a background thread, it does not keep the process alive if Stop is never called.
            _jobConsumerThread.IsBackground = true;
            _jobConsumerThread.Start();
        }

        /// <summary>Adds passed Job to the Consumer Queue and consume based on the Queue</summary>
        /// <param name="job">The Job To Be Performed</param>
        public void AddJob(T job)
        {
            // Stop can run between this check and the add. TryAdd then throws
            // InvalidOperationException once adding is completed, so the check alone does not
            // guarantee a silent discard.
            if (_jobQueue.IsAddingCompleted)
            {
                _logger.LogWarning(
                    "A job addition was attempted but consumer {ConsumerId} has stopped, discarding", _consumerGuid);
            }
            else
            {
                _jobQueue.TryAdd(job);
            }
        }

        /// <summary>Consume Job Based on the Job Queue present in the Object</summary>
        private void ConsumeJob()
        {
            using (_logger.BeginScope("Consumer thread {ThreadName} processing {JobType} job types", _jobConsumerThread.Name, typeof(T).Name))
            {
                _logger.LogInformation("Consumer started");

                // This will be keep running until any new job added in the queue, other wise it will Block the Thread.
                foreach (T job in _jobQueue.GetConsumingEnumerable())
                {
                    // Once Stop sets this flag, items still in the queue are drained and logged
                    // instead of run, so the enumeration ends quickly after CompleteAdding.
                    if (_stopping)
                        _logger.LogInformation("A job discarded because producer requested to stop");
                    else
                    {
                        // Dequeue a job and execute it.
                        try
                        {
                            job.InvokeAction();
                        }
                        catch (Exception e)
                        {
                            _logger.LogError(e, "Action terminated with an error");
                        }
                        // The pause follows every executed job, failed or not, and blocks this
                        // thread, so Stop may wait up to one interval after the last job. A null
                        // interval means 1000 ms.
                        Thread.Sleep(TimeInterval ?? DefaultTimerInterval);
                    }
                }
                _logger.LogInformation("Consumer stopped");
            }
        }

        public void RunJobNow(T job)
        {
            // This runs on the caller's thread, outside the queue and its pacing, and exceptions
            // reach the caller.
            job.InvokeAction();
        }

        /// <summary>
        /// This behaves like RunJobNow, but any exception is logged and reported as false.
        /// </summary>
        public bool TryRunJobNow(T job)
        {
            try
            {
                job.InvokeAction();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Job Failed to Run");
                return false;
            }
            return true;
        }

        public void Stop()
        {
            _logger.LogInformation("Stopping consumer {ConsumerId}", _consumerGuid);

            var stopwatch = new Stopwatch();
            stopwatch.Start();

            // The flag is set before CompleteAdding, so the consumer sees it for any job it takes
            // after this point.
            _stopping = true;
            _jobQueue.CompleteAdding(); //// this do not allow further addition to job queue, means object will no longer be used
            // This blocks until the running job and its pause end. It must not be called from the
            // consumer thread itself, because that would wait forever.
            _jobConsumerThread.Join(); // Wait until the Jobs finish

            stopwatch.Stop();

            _logger.LogInformation("Consumer {ConsumerId} stopped in {ElapsedMilliseconds}ms", _consumerGuid, stopwatch.ElapsedMilliseconds);
        }

        /// <inheritdoc />
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Stop is called only when disposing is true, since there is no finalizer path that
            // reaches it.
            if (disposing)
            {
                //// release other disposable objects
                Stop();
            }
            _disposed = true;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
