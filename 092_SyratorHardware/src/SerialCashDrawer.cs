/*
 * Serial port cash drawer. Initialize builds the port settings without opening the port. While
 * anyone subscribes to status changes, a one-shot timer polls the port, raises StatusChanged when
 * the state differs from the last reading, and re-arms itself. _lockObject guards the timer
 * reference. Unsubscribe and Dispose clear it under the lock, so a callback that is already
 * running finds null and does not restart the timer. IsDrawerOpen returns the last polled state.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace Syrator.Hardware
{
    /// <summary>
    /// Cash drawer interface using serial port
    /// </summary>
    public class SerialCashDrawer : CashDrawerServer, IDisposable
    {
        /// <summary>
        /// The polling interval, used both for the first tick and for every re-arm.
        /// </summary>
        protected const int StatusDelay = 100; // milliseconds

        private SerialPort _port;

        private byte _number;

        /// <summary>
        /// Serialises the timer re-arm in OnTimer with its disposal in the unsubscribe hook and in
        /// Dispose.
        /// </summary>
        object _lockObject = new object();

        /// <summary>
        /// The last polled state, used both to detect changes and to answer IsDrawerOpen.
        /// </summary>
        public CashDrawerStatus DrawerStatus { get; set; }

        /// <summary>
        /// Sets up the COM port but does not open it
        /// </summary>
        public override void Initialize(CashDrawerSettings settings)
        {
            _number = settings.Number;
            // The port name is built from the number, so ComPort 3 gives "COM3".
            _port = new SerialPort
            {
                PortName = string.Format("COM{0}", settings.ComPort),
                BaudRate = settings.BaudRate,
                DataBits = 8,
                StopBits = StopBits.One,
                Parity = Parity.Even,
                ReadTimeout = 500,
                WriteTimeout = 1000
            };
        }

        Timer _statusTimer;

        protected override void OnCashDrawerStatusChangesSubscribed()
        {
            if (_statusTimer == null)
            {
                // A period of -1 makes the timer fire once; OnTimer re-arms it after each poll, so
                // polls never overlap.
                _statusTimer = new Timer(OnTimer, null, StatusDelay, -1);
            }
        }

        protected override void OnCashDrawerStatusChangesUnsubscribed()
        {
            // The timer stops only when the last subscriber has been removed.
            if (!HasSubscribers)
            {
                lock (_lockObject)
                {
                    if (_statusTimer != null)
                    {
                        _statusTimer.Dispose();
                        _statusTimer = null;
                    }
                }
            }
        }

        void OnTimer(object state)
        {
            try
            {
                // Drawer state is taken from the CTS input line, polled every 100 milliseconds; a
                // port not open yet reads as closed.
                var drawerStatus = _port.IsOpen && _port.CtsHolding ? CashDrawerStatus.Open : CashDrawerStatus.Closed;

                // Subscribers are told only about transitions, not about each poll.
                if (drawerStatus != DrawerStatus)
                {
                    // The event fires before DrawerStatus is updated, so a handler that calls
                    // IsDrawerOpen still sees the previous state.
                    StatusChanged(_number, drawerStatus);
                    DrawerStatus = drawerStatus;
                }
            }
            finally
            {
                // The re-arm sits in finally, so polling continues even if a poll or a handler
                // throws.
                lock (_lockObject)
                {
                    if (_statusTimer != null)
                        _statusTimer.Change(StatusDelay, -1);
                }
            }
        }

        public override void Open()
        {
            // Port already used, don't open it again
            if (!_port.IsOpen)
            {
                try
                {
                    // Both I/O failures and access denial on open are wrapped in
                    // CashDrawerException.
                    _port.Open();
                }
                catch (System.IO.IOException e)
                {
                    throw new CashDrawerException(e);
                }
                catch (UnauthorizedAccessException e)
                {
                    throw new CashDrawerException(e);
                }
            }
        }
        
        public override bool Close()
        {
            // Closing an unopened port is skipped; the timer keeps running, and while the port is
            // closed it reads the drawer as closed.
            if (_port.IsOpen) {
                _port.Close();
            }
            
            return true;
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the polling timer is released here. Taking the lock stops a running callback from
        /// re-arming it afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (_lockObject)
            {
                if (disposing && _statusTimer != null)
                {
                    _statusTimer.Dispose();
                    _statusTimer = null;
                }
            }
        }
        #endregion

        public override bool IsDrawerOpen()
        {
            // Without subscribers nothing polls, so this stays at the last polled value.
            return DrawerStatus == CashDrawerStatus.Open;
        }

        public override void OpenDrawer()
        {
            // The drawer is opened by writing this one-byte command to the port.
            var cmd = new byte[] {0x07};
            try
            {
                _port.Write(cmd, 0, cmd.Length);
            }
            catch (System.IO.IOException)
            {
            }
            catch (TimeoutException) { }
        }
    }
}
