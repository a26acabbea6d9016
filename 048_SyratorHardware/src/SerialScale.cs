/*
 * Base for scales attached to a serial port. Initialize builds the SerialPort from ScaleSettings,
 * and Open and Close manage it. Subclasses talk through the protected _port and take LockObject,
 * the same lock the base uses, so their traffic does not interleave with opening, closing or
 * sending here. Outgoing bytes either go straight to the port in blocks or collect in a memory
 * buffer that SendBuffer flushes and then resets.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace Syrator.Hardware
{
    public abstract class SerialScale : ScaleServer, IDisposable
    {
        private readonly object _lockObject = new object();
        private const int BlockDelay = 1;
        private const int BlockSize = 512;
        private MemoryStream _dataBuffer;
        /// <summary>
        /// Null until Initialize runs, in which case IsOpen reports false.
        /// </summary>
        protected SerialPort _port;

        protected object LockObject
        {
            get {
                return _lockObject;
            }
        }
        public bool IsOpen
        {
            get
            {
                lock (_lockObject)
                {
                    return _port != null && _port.IsOpen;
                }
            }
        }

        public SerialScale()
        {
            _dataBuffer = new MemoryStream();
        }

        /// <summary>
        /// Returns true on every path that does not throw.
        /// </summary>
        public override bool Close()
        {
            lock (_lockObject)
            {
                CloseInternal();
            }
            return true;
        }

        private void CloseInternal()
        {
            if (_port.IsOpen)
            {
                _port.Close();
            }
        }

        /// <summary>
        /// Fixes 8 data bits and one stop bit, and sets 100 ms read and write timeouts that
        /// subclasses may change afterwards.
        /// </summary>
        public override void Initialize(ScaleSettings settings)
        {
            _port = new SerialPort
            {
                PortName = string.Format("COM{0}", settings.ComPort),
                BaudRate = settings.BaudRate,
                DataBits = 8,
                Handshake = settings.Handshake,
                Parity = settings.Parity,
                ReadTimeout = 100,
                WriteTimeout = 100,
                StopBits = StopBits.One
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
                throw new ScaleException("Customer display is not initialized.");
            }

            if (_port.IsOpen)
            {
                return;
            }

            if (_port.PortName == string.Empty)
            {
                return;
            }

            // IO and access failures from opening are wrapped in ScaleException, so callers handle
            // a single type.
            try
            {
                _port.Open();
            }
            catch (IOException ex)
            {
                throw new ScaleException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new ScaleException(ex);
            }
        }

        /// <summary>
        /// Disposes the current buffer if there is one and starts an empty one, so it also works
        /// after Dispose has set the buffer to null.
        /// </summary>
        public void ClearBuffer()
        {
            if (_dataBuffer != null)
            {
                _dataBuffer.Dispose();
            }

            _dataBuffer = new MemoryStream();
        }

        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Releases only the data buffer; the port stays as it is until Close.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dataBuffer.Dispose();
                _dataBuffer = null;
            }
        }

        private void SendData(byte[] data)
        {
            SendData(data, false);
        }

        protected void SendData(string sData)
        {
            SendData(Encoding.ASCII.GetBytes(sData));
        }

        /// <summary>
        /// With now false, non-empty data is appended to the buffer for a later SendBuffer. With
        /// now true it is written at once, and if the port is closed nothing is written or kept.
        /// </summary>
        protected void SendData(byte[] data, bool now)
        {
            lock (_lockObject)
            {
                if (now)
                {
                    int offset = 0;

                    if (_port.IsOpen)
                    {
                        try
                        {
                            do
                            {
                                // Example: 1200 bytes go out as 512, 512 and 176, with a 1 ms
                                // pause after each of the first two blocks.
                                int count = Math.Min(BlockSize, data.Length - offset);
                                _port.Write(data, offset, count);
                                offset += count;

                                if (offset < data.Length)
                                {
                                    Thread.Sleep(BlockDelay); // Give the system a chance to breathe.
                                }

                            }
                            while (offset < data.Length);

                            return;

                        }
                        catch (TimeoutException e)
                        {
                            // A write timeout closes the port before the wrapped exception is
                            // thrown, so IsOpen then reports false.
                            CloseInternal();
                            throw new ScaleException(e);
                        }
                        catch (InvalidOperationException)
                        {
                            // Swallowed, so the caller sees a silent return with no error.
                            return;
                        }
                    }
                }
                else if (data.Length > 0)
                {
                    _dataBuffer.Write(data, 0, data.Length);
                }
            }
        }

        private void SendBuffer()
        {
            try
            {
                // The finally block replaces the buffer whether or not the write succeeds, so data
                // from a failed send is not kept for a retry.
                SendData(_dataBuffer.ToArray(), true);
            }
            finally
            {
                ClearBuffer();
            }
        }
    }
}
