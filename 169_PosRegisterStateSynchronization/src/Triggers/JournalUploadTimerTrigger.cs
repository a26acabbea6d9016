/*
 * Requests a journal upload immediately when StartTimer is called and then every five minutes from
 * a System.Timers.Timer. StopTimer pauses the schedule without disposing anything. Dispose
 * detaches the handler and releases the timer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Timers;
using Microsoft.Extensions.Logging;
using Pos.Register.StateSynchronization.Interfaces;

namespace Pos.Register.StateSynchronization.Triggers
{
    [ExcludeFromCodeCoverage]
    public class JournalUploadTimerTrigger : JournalUploadTrigger, IJournalUploadTimerTrigger
    {
        private readonly ILogger<IJournalUploadTrigger> _logger;
        private readonly Timer _timer;

        /// <summary>
        /// 300000 ms gives five minutes between Elapsed events.
        /// </summary>
        private const int IntervalInMs = 300000;

        public JournalUploadTimerTrigger(ILogger<IJournalUploadTrigger> logger, ITriggerProducerConsumer producerConsumer, IStateSynchronizationClient stateSynchronizationClient) : base(logger, producerConsumer, stateSynchronizationClient)
        {
            _logger = logger;
            _timer = new Timer(IntervalInMs);
            _timer.Elapsed += TimerElapsed;
            // AutoReset makes the timer repeat instead of firing once. Elapsed runs on a
            // thread-pool thread because no synchronizing object is set.
            _timer.AutoReset = true;
        }

        public void StartTimer()
        {
            if (!_timer.Enabled)
            {
                _timer.Start();

                _logger.LogInformation("Journal upload timer started.");

                // This immediate Execute, with an empty message, means the first upload does not
                // wait a full interval.
                Execute(string.Empty);
            }
            else
            {
                _logger.LogInformation("Timer already started.");
            }
        }

        public void StopTimer()
        {
            if (_timer.Enabled)
            {
                _timer.Stop();

                _logger.LogInformation("Timer stopped.");
            }
            else
            {
                _logger.LogInformation("Timer already stopped.");
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (_timer != null)
            {
                _timer.Elapsed -= TimerElapsed;
                _timer.Dispose();
            }
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            _logger.LogInformation("Journal upload timer elapsed.");

            Execute("Attempting to update ISFS journal entries as a result of the timer elapsing.");
        }
    }
}
