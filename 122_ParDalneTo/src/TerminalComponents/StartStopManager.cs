/*
 * Owns one background loop: Start runs it on the thread pool, RunAsync restarts it after a delay
 * when it throws, and Stop cancels it and waits. A single lock guards the task and cancellation
 * source, so repeated Start calls create only one loop and a Start after Stop creates a new one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Runs a background loop until it is stopped. A loop that ends with an exception is logged and
    /// started again after the restart delay; Stop cancels it and waits for it to end.
    /// </summary>
    internal class StartStopManager
    {
        private const int LogEventId = LogEventIds.StartStopManager;

        private readonly TimeSpan _autoRestartDelay;
        private readonly ILogger _logger;
        private readonly Func<CancellationToken, Task> _loop;
        private readonly object _lock = new object();
        private CancellationTokenSource? _cancellation;
        private Task? _task;

        public StartStopManager(Func<CancellationToken, Task> loop, TimeSpan autoRestartDelay, ILogger logger)
        {
            _loop = loop ?? throw new ArgumentNullException(nameof(loop));
            _autoRestartDelay = autoRestartDelay;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void Start()
        {
            lock (_lock)
            {
                // A loop is already running or waiting to restart, so a second Start does nothing.
                if (_task != null)
                {
                    return;
                }

                // Each start gets a new cancellation source, and the loop keeps this source's
                // token, so a later Stop and Start cannot swap the token it watches.
                _cancellation = new CancellationTokenSource();
                var token = _cancellation.Token;
                _task = Task.Run(() => RunAsync(token));
            }
        }

        public void Stop()
        {
            Task? task;
            lock (_lock)
            {
                task = _task;
                // Cancelling and clearing _task inside the lock lets a Start right after Stop
                // begin a fresh loop.
                _cancellation?.Cancel();
                _task = null;
            }

            try
            {
                // Waits outside the lock so a Start on another thread is not held up meanwhile;
                // the calling thread blocks until the loop returns.
                task?.Wait();
            }
            catch (AggregateException)
            {
                // The loop ends by cancellation.
            }
        }

        private async Task RunAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await _loop(token).ConfigureAwait(false);
                    // A loop that returns normally is not restarted, even without cancellation.
                    return;
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    return;
                }
                catch (Exception exception)
                {
                    _logger.LogError(LogEventId, exception, "Background loop failed; restarting in {Delay}.", _autoRestartDelay);
                }

                try
                {
                    // Cancelling during the restart delay ends the run at once instead of waiting
                    // out the delay, for example the full 30 seconds the options set.
                    await Task.Delay(_autoRestartDelay, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }
        }
    }
}
