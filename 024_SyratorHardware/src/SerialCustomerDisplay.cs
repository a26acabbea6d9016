/*
 * Base for serial customer displays. Initialize builds an 8N1 SerialPort named "COM" plus the
 * configured number, and Open opens it. The display primitives are empty virtual hooks that
 * subclasses fill by emitting protocol bytes through SendData. Those bytes either go straight to
 * the port in 512-byte blocks with 1 ms pauses, or collect in a MemoryStream that SendBuffer
 * flushes and resets. Opening, closing and writing are serialized on one lock that subclasses can
 * reach through LockObject.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace Syrator.Hardware
{
    /// <summary>
    /// Base serial driver for the display. The display operations here are no-zalnenor, meant to be
    /// overridden for a specific protocol. Outgoing bytes are either queued in _dataBuffer or
    /// written straight to the port.
    /// </summary>
    public class SerialCustomerDisplay : CustomerDisplayServer, IDisposable
    {
        /// <summary>
        /// Pause in milliseconds between blocks of an immediate write; no pause follows the last
        /// block.
        /// </summary>
        private const int BlockDelay = 1;
        /// <summary>
        /// Largest number of bytes passed to a single SerialPort.Write call.
        /// </summary>
        private const int BlockSize = 512;

        private readonly object _lockObject = new object();
        private MemoryStream _dataBuffer;
        private SerialPort _port;

        public SerialCustomerDisplay()
        {
            // Width of 20 is used until Initialize copies the configured width.
            DisplayWidth = 20;
            _dataBuffer = new MemoryStream();
        }

        /// <summary>
        /// Monitor locks are re-entrant, so a subclass holding this lock can still call SendData,
        /// which locks the same object.
        /// </summary>
        protected object LockObject
        {
            get { return _lockObject; }
        }

        public bool IsOpen
        {
            get
            {
                lock (_lockObject)
                {
                    // False before Initialize has created the port and after any close.
                    return _port != null && _port.IsOpen;
                }
            }
        }

        public override bool Close()
        {
            lock (_lockObject)
            {
                CloseInternal();
            }

            return true;
        }

        /// <summary>
        /// Callers hold _lockObject; an IOException on close is swallowed so Close and Dispose
        /// still finish.
        /// </summary>
        private void CloseInternal()
        {
            try
            {
                if (_port != null && _port.IsOpen)
                    _port.Close();
            }
            catch (IOException)
            {
            }
        }

        public override void Initialize(CustomerDisplaySettings settings)
        {
            DisplayWidth = settings.DisplayWidth;

            // Only builds the port and does not open it; for example ComPort 3 gives "COM3". The
            // 1000 ms WriteTimeout is what raises the TimeoutException handled in SendData.
            _port = new SerialPort
            {
                PortName = string.Format("COM{0}", settings.ComPort),
                BaudRate = settings.BaudRate,
                DataBits = 8,
                StopBits = StopBits.One,
                Parity = Parity.None,
                ReadTimeout = 500,
                WriteTimeout = 1000,
            };
        }

        public override void Open()
        {
            lock (_lockObject)
            {
                OpenInternal();
            }
        }

        private void OpenInternal()
        {
            if (_port == null)
            {
                throw new CustomerDisplayException("Customer display is not initialized.");
            }

            // Opening an already open port is a no-op.
            if (_port.IsOpen)
            {
                return;
            }

            // With an empty name the port stays closed, and later immediate writes send nothing
            // because IsOpen is false.
            if (_port.PortName == string.Empty)
            {
                return;
            }

            try
            {
                _port.Open();
            }
            catch (IOException ex)
            {
                throw new CustomerDisplayException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new CustomerDisplayException(ex);
            }
        }

        /// <summary>
        /// Discards any queued bytes by replacing the stream with a fresh empty one.
        /// </summary>
        public void ClearBuffer()
        {
            if (_dataBuffer != null)
            {
                _dataBuffer.Dispose();
            }

            _dataBuffer = new MemoryStream();
        }

        /// <summary>
        /// These private overloads queue data (now is false) rather than write it.
        /// </summary>
        private void SendData(byte[] data)
        {
            SendData(data, false);
        }

        private void SendData(string sData)
        {
            // Encoding.ASCII replaces characters outside ASCII with '?'.
            var strByte = Encoding.ASCII.GetBytes(sData);
            SendData(strByte);
        }

        public override void UpdateDisplay(string upper, string lower)
        {
            // ClearDisplay runs first; a null or empty line is skipped, so that row stays as
            // ClearDisplay left it.
            ClearDisplay();

            if (!string.IsNullOrEmpty(upper))
            {
                DisplayUpper(upper);
            }

            if (!string.IsNullOrEmpty(lower))
            {
                DisplayLower(lower);
            }
        }

        public override void ClearDisplay()
        {
        }

        public virtual void DisplayUpper(string text)
        {
        }

        public virtual void DisplayLower(string text)
        {
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Frees the buffer, then closes and disposes the port under the lock so no write
                // can run during teardown.
                _dataBuffer.Dispose();
                _dataBuffer = null;

                lock (_lockObject)
                {
                    CloseInternal();
                    if (_port != null)
                    {
                        _port.Dispose();
                    }
                }
            }
        }

        public override void ScrollMessage(string message)
        {
        }

        /// <summary>
        /// When now is true the bytes go out synchronously and nothing is buffered; if the port is
        /// not open they are dropped. For example, 1200 bytes are written as 512, pause, 512,
        /// pause, 176.
        /// </summary>
        protected void SendData(byte[] data, bool now)
        {
            lock (_lockObject)
            {
                // If immediate is specified then block write this data synchronously,
                // otherwise append it to the buffer.
                if (now)
                {
                    var pos = 0;
                    if (_port.IsOpen)
                    {
                        try
                        {
                            do
                            {
                                var i = Math.Min(BlockSize, data.Length - pos);
                                _port.Write(data, pos, i);
                                pos = pos + i;
                                if (pos < data.Length)
                                {
                                    Thread.Sleep(BlockDelay);
                                }
                            }
                            while (pos < data.Length);
                        }
                        catch (TimeoutException e)
                        {
                            // The port is closed on a write timeout, so IsOpen turns false and
                            // Open must be called again before further writes.
                            CloseInternal();
                            throw new CustomerDisplayException(e);
                        }
                        catch (InvalidOperationException e)
                        {
                            // Device has closed
                            e.ToString();
                        }
                    }
                }
                else if (data.Length != 0)
                {
                    // Queued bytes are appended in call order; empty arrays add nothing.
                    _dataBuffer.Write(data, 0, data.Length);
                }
            }
        }

        private void SendBuffer()
        {
            try
            {
                // Writes everything queued as one immediate send, and the finally block empties
                // the buffer even if that write throws, so failed bytes are not sent again.
                SendData(_dataBuffer.ToArray(), true);
            }
            finally
            {
                ClearBuffer();
            }
        }
    }
}
