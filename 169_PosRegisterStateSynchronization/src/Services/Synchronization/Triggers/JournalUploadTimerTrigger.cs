/*
 * Runs a journal upload once when started and then every five minutes on a System.Timers timer
 * until stopped. StartTimer ignores repeat calls while the timer runs. StopTimer halts the ticks.
 * Dispose detaches the handler and disposes the timer.
 */
using System.Timers;
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization;
using Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers;

namespace Pos.Register.StateSynchronization.Services.Synchronization.Triggers
{
    /// <summary>
    /// Queues a journal upload on start and then every five minutes until stopped.
    /// </summary>
    public class JournalUploadTimerTrigger : JournalUploadTrigger, IJournalUploadTimerTrigger
    {
        /// <summary>
        /// 300000 milliseconds is five minutes.
        /// </summary>
        private const int IntervalInMs = 300000;
        private readonly ILogger<IJournalUploadTrigger> _logger;
        private readonly Timer _timer;

        public JournalUploadTimerTrigger(ILogger<IJournalUploadTrigger> logger, IJobProducerConsumer<JournalUploadJob> producerConsumer, IStateSynchronizationClient stateSynchronizationClient)
            : base(logger, producerConsumer, stateSynchronizationClient)
        {
            _logger = logger;
            // AutoReset keeps the timer firing every interval rather than once; Elapsed runs on
            // thread-pool threads.
            _timer = new Timer(IntervalInMs) { AutoReset = true };
            _timer.Elapsed += TimerElapsed;
        }

        public bool IsRunning => _timer.Enabled;

        public void StartTimer()
        {
            if (_timer.Enabled)
            {
                _logger.LogInformation("Timer already started.");
                return;
            }

            _timer.Start();
            _logger.LogInformation("Journal upload timer started.");
            // The first upload runs right away, with an empty message, instead of waiting five
            // minutes for the first tick.
            Execute(string.Empty);
        }

        public void StopTimer()
        {
            // Stopping leaves the timer usable; a later StartTimer restarts it and runs another
            // immediate upload.
            _timer.Stop();
            _logger.LogInformation("Timer stopped.");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Elapsed -= TimerElapsed;
                _timer.Dispose();
            }

            base.Dispose(disposing);
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            _logger.LogInformation("Journal upload timer elapsed.");
            Execute("Attempting to update ISFS journal entries as a result of the timer elapsing.");
        }
    }
}
