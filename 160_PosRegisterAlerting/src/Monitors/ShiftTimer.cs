/*
 * Wraps a timer that fires once for a shift and passes that shift to the supplied callback. The
 * first elapse disposes the timer before calling back, so it never repeats. Dispose is locked and
 * can be called repeatedly.
 */
using System;
using System.Timers;
using Pos.State.Labor;

namespace Pos.Register.Alerting.Monitors
{
    public class ShiftTimer : IDisposable
    {
        private Timer _timer;
        public Shift Shift { get; }

        public Action<Shift> OnShiftTimerElapsed;

        private object _lockObject = new object();

        public ShiftTimer(Shift shift)
        {
            Shift = shift;
        }

        public void StartTimer(double interval, Action<Shift> shiftTimerElapsedAction)
        {
            OnShiftTimerElapsed = shiftTimerElapsedAction;
            _timer = new Timer(interval);
            _timer.Elapsed += OnTimerElapsed;
            _timer.Start();
        }

        /// <summary>
        /// Disposing first stops the repeating timer, and a second call to Dispose returns early
        /// because _timer is null.
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Shift Timer elapsed event.
            // Don't add any codes here unless its necessary.
            Dispose();
            // call the delegate
            OnShiftTimerElapsed?.Invoke(Shift);
        }

        public void Dispose()
        {
            lock (_lockObject)
            {
                if (_timer == null)
                {
                    return;
                }
                _timer.Elapsed -= OnTimerElapsed;
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
            }
        }
    }
}
