/*
 * Polls a serial port for keypad input and raises KeyPressed once per received byte. Initialize
 * starts a 100 ms timer. Each tick stops the timer, opens the port if it is closed, reads the
 * pending bytes under the lock, raises events outside the lock and then restarts the timer. Open
 * and read failures are logged once per distinct message and retried on a later tick. Terminate,
 * which Dispose also calls, closes and disposes the port and timer under the same lock and sets a
 * flag that ticks check before and inside the lock.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Timers;
using Microsoft.Extensions.Logging;
using ITimer = System.Timers.Timer;

namespace Syrator.Hardware.Kitchen.Keypad
{
    public class SerialKitchenKeypad : IKitchenKeypad
    {
        private readonly ILogger<SerialKitchenKeypad> _logger;
        /// <summary>
        /// Serialises timer ticks against Terminate, so the port and timer are not disposed while a
        /// tick uses them.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Last logged error text, used to drop consecutive repeats.
        /// </summary>
        private string _previousErrorMessage;
        private SerialPort _serialPort;
        private bool _terminated;
        /// <summary>
        /// Milliseconds between scans. Because each tick restarts the timer, the gap counts from
        /// the end of the previous tick.
        /// </summary>
        private const int TimerInterval = 100;
        private ITimer _timerPortScan;

        internal SerialKitchenKeypad(int comPort, int baudRate, Parity parity, ILogger<SerialKitchenKeypad> logger)
        {
            // The port is only configured here; the first tick opens it.
            _serialPort = new SerialPort
            {
                BaudRate = baudRate,
                DtrEnable = true, // (if DTR and RTS are off, Datalogic Matrix will be able to use the CPU, but GN12 will not detect presence)
                Parity = parity,
                PortName = $"COM{comPort}",
                RtsEnable = true
            };
            _logger = logger;
        }

        public void Dispose()
        {
            if (!_terminated)
                Terminate();
        }

        /// <summary>
        ///     Explicit construction is required for keypad to be able to report errors.
        /// </summary>
        public void Initialize()
        {
            // A second call throws, so one timer scans the port.
            if (_timerPortScan != null)
                throw new InvalidOperationException();

            _timerPortScan = new ITimer(TimerInterval);
            // The tick handler stops and restarts the timer itself.
            _timerPortScan.Elapsed += TimerPortScan_Tick;
            _timerPortScan.Start();
        }

        /// <summary>
        /// Makes one open attempt and turns each known Open exception into a fixed message. It
        /// returns false on failure, so the tick retries on its next run.
        /// </summary>
        private bool OpenPort()
        {
            var portOpened = false;
            try
            {
                _serialPort.Open();
                // Clearing the last error lets a later failure be logged even if its text matches
                // an earlier one.
                _previousErrorMessage = null;
                portOpened = true;
            }
            catch (ArgumentException)
            {
                var message = $"The port name '{_serialPort.PortName}' does not start with \"COM\" or the file type of the port is not supported.";
                ReportError(message);
            }
            catch (InvalidOperationException)
            {
                var message = $"{_serialPort.PortName} is already in use.";
                ReportError(message);
            }
            catch (System.IO.IOException)
            {
                var message = $"Unable to open com port {_serialPort.PortName}. The port is in an invalid state.";
                ReportError(message);
            }
            catch (UnauthorizedAccessException)
            {
                var message = $"Access is denied, or {_serialPort.PortName} is already in use.";
                ReportError(message);
            }
            catch (Exception ex)
            {
                ReportError(ex.Message, ex, true);
            }
            return portOpened;
        }

        private void RaiseKeyPressed(char keyCode)
        {
            // Copying the delegate keeps a handler that unsubscribes between the check and the
            // call from causing a null invoke.
            var handler = KeyPressed;
            if (handler != null)
            {
                var eventArgs = new SerialKitchenKeypadEventArgs(keyCode);
                handler(this, eventArgs);
            }
        }

        private void ReportError(string message, Exception exception = null, bool reportErrorRemotely = false)
        {
            // For example, while COM3 stays in use across 50 ticks, the in-use message is logged
            // once.
            if (_previousErrorMessage == message)
                return;

            _logger.LogError(exception, message);
            _previousErrorMessage = message;
        }

        public void Terminate()
        {
            if (_terminated)
                return;

            // The flag is checked again inside the lock because a tick or another Terminate may be
            // running. Taking the lock also waits for an in-progress read.
            lock (_lockObject)
            {
                if (_terminated)
                    return;

                if (_serialPort != null)
                {
                    if (_serialPort.IsOpen)
                        _serialPort.Close();

                    _serialPort.Dispose();
                    _serialPort = null;
                }

                if (_timerPortScan != null)
                {
                    if (_timerPortScan.Enabled)
                        _timerPortScan.Enabled = false;

                    _timerPortScan.Dispose();
                    _timerPortScan = null;
                }

                // The flag is set last, so ticks waiting on the lock return before touching the
                // nulled port and timer.
                _terminated = true;
            }
        }

        private void TimerPortScan_Tick(object sender, EventArgs e)
        {
            if (_terminated)
                return;

            byte[] bytesRead;
            lock (_lockObject)
            {
                if (_terminated)
                    return;

                // The timer is stopped while this tick works, so a slow open or read does not
                // overlap the next scan. The returns below restart it.
                _timerPortScan.Stop();

                if (!_serialPort.IsOpen)
                {
                    if (!OpenPort())
                    {
                        _timerPortScan.Start();
                        return;
                    }
                }

                try
                {
                    if (_serialPort.BytesToRead == 0)
                    {
                        _timerPortScan.Start();
                        return;
                    }

                    // Reads the count pending right now; later bytes wait for the next tick.
                    bytesRead = new byte[_serialPort.BytesToRead];
                    _serialPort.Read(bytesRead, 0, bytesRead.Length);
                }
                catch (Exception ex)
                {
                    ReportError(ex.Message, ex);
                    _timerPortScan.Start();
                    return;
                }
            }

            // Events are raised outside the lock, so Terminate from another thread is not held up
            // by handlers. Each byte maps to the char with the same code, so 0x35 gives '5'.
            foreach (var value in bytesRead.Select(Convert.ToChar))
            {
                // Stops delivering the rest of a batch once the keypad is terminated.
                if (_terminated)
                    return;

                RaiseKeyPressed(value);
            }

            lock (_lockObject)
            {
                if (_terminated)
                    return;

                // The restart happens under the lock, so it cannot race with Terminate disposing
                // the timer.
                _timerPortScan.Start();
            }
        }

        public event EventHandler<SerialKitchenKeypadEventArgs> KeyPressed;
    }
}
