/*
 * Drives a Zebra printer over a serial port, on top of the shared ZebraPrinter formatting layer.
 * Initialize builds the port from settings and must run first, because Open, Close, IsInitialized
 * and immediate sends use it directly. Output is either appended to the inherited buffer or
 * written at once through a port opened on demand. Printer and drawer status come from short
 * command-and-reply exchanges. Public entry points take LockObject, the private Internal helpers
 * assume it is held, and I/O errors or timeouts close the port.
 */
using System;
using System.IO.Ports;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
    /// <summary>
    /// Printer device; serial interface.
    /// </summary>
    internal class ZebraSerialPrinter : ZebraPrinter
    {
        /// <summary>
        /// Maximum bytes to transfer in one block.
        /// </summary>
        private const int BlockSize = 512;

        /// <summary>
        /// Time to sleep between block transmissions.
        /// </summary>
        private const int BlockDelay = 1;

        /// <summary>
        /// Serial-port status for device.
        /// </summary>
        private readonly PrinterOfflineStatus _status = new PrinterOfflineStatus();

        /// <summary>
        /// Serial port used to communicate with printer.
        /// </summary>
        private SerialPort _port;

        public override bool CanChangePrintStyleInLine => true;

        internal PrinterOfflineStatus Status => _status;

        public ZebraSerialPrinter(ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// Closes the serial port.
        /// </summary>
        public override bool Close()
        {
            lock (LockObject)
            {
                CloseInternal();
            }

            return true;
        }

        /// <summary>
        /// Caller must hold LockObject. Closing an open port refreshes status without reopening, so
        /// StatusByte drops to 0 when status checking is on; a closed port is left alone.
        /// </summary>
        private void CloseInternal()
        {
            if (_port.IsOpen)
            {
                _port.Close();

                UpdateStatusInternal(false);
            }
        }

        /// <summary>
        /// Initializes printer.
        /// </summary>
        public override void Initialize(PrinterServerSettings settings)
        {
            // ComPort becomes the port name, e.g. 3 gives COM3; reads wait up to 500 ms and writes
            // up to 1000 ms before throwing TimeoutException.
            _port = new SerialPort
            {
                PortName = $"COM{settings.ComPort}",
                BaudRate = settings.BaudRate,
                DataBits = 8,
                StopBits = StopBits.One,
                Parity = settings.Parity,
                ReadTimeout = 500,
                WriteTimeout = 1000
            };

            // With request-to-send handshaking, the DTR and RTS lines are also raised before the
            // handshake mode is applied.
            if (settings.Handshake == Handshake.RequestToSend)
            {
                _port.DtrEnable = true;
                _port.RtsEnable = true;
            }

            _port.Handshake = settings.Handshake;
        }

        public override bool IsInitialized()
        {
            return _port.IsOpen;
        }

        public override void Open()
        {
            lock (LockObject)
            {
                OpenInternal();
            }
        }

        /// <summary>
        /// Caller must hold LockObject. Open failures refresh status and are rethrown wrapped in
        /// PrinterException. A successful open refreshes status with UpdateStatusInternal(false),
        /// which never calls back here, so the two do not recurse.
        /// </summary>
        private void OpenInternal()
        {
            if (!_port.IsOpen)
            {
                try
                {
                    _port.Open();
                }
                catch (ArgumentException e)
                {
                    UpdateStatusInternal(false);

                    throw new PrinterException(e);
                }
                catch (System.IO.IOException e)
                {
                    UpdateStatusInternal(false);

                    throw new PrinterException(e);
                }
                catch (UnauthorizedAccessException e)
                {
                    UpdateStatusInternal(false);

                    throw new PrinterException(e);
                }

                UpdateStatusInternal(false);
            }
        }

        /// <summary>
        /// Gets drawer status.
        /// </summary>
        /// <param name="drawer">Drawer.</param>
        /// <returns>Drawer status.</returns>
        protected override CashDrawerStatus GetDrawerStatus(byte drawer)
        {
            lock (LockObject)
            {
                // Drawer 2 has no status.
                if (drawer == 2)
                {
                    return CashDrawerStatus.Unavailable;
                }

                // Unlike the status check, this never opens the port; a null or closed port just
                // reports Unavailable.
                if (_port == null || !_port.IsOpen)
                {
                    return CashDrawerStatus.Unavailable;
                }

                try
                {
                    byte[] cmd = { 0x1b, 0x10, 0x04, 0x01 };
                    _port.Write(cmd, 0, cmd.Length);

                    var status = new PrinterStatus();
                    // One reply byte is read; if none arrives within the read timeout, a
                    // TimeoutException closes the port.
                    status.StatusByte = (byte)_port.ReadByte();

                    // A set kick-out connector bit maps to OpenOffline; every other reply maps to
                    // Unavailable.
                    return status.KickOutConnector
                               ? CashDrawerStatus.OpenOffline
                               : CashDrawerStatus.Unavailable;
                }
                catch (System.IO.IOException)
                {
                    // After this close, later polls stop at the closed-port check until something
                    // reopens the port.
                    CloseInternal();
                }
                catch (TimeoutException)
                {
                    CloseInternal();
                }
            }

            return CashDrawerStatus.Unavailable;
        }

        /// <summary>
        /// Sends a buffer of data to the printer.
        /// </summary>
        /// <param name="data">Source buffer.</param>
        /// <param name="now">True to send data immediately or false to buffer.</param>
        public override void SendData(byte[] data, bool now)
        {
            lock (LockObject)
            {
                if (now)
                {
                    int byteOffset = 0;

                    // Only perform OpenInternal(), no retry.
                    OpenInternal();
                    // Writes in BlockSize chunks with a BlockDelay pause between chunks and none
                    // after the last; e.g. 1200 bytes go as 512, 512 and 176 with two pauses.
                    // Empty data still makes one pass, writing zero bytes.
                    do
                    {
                        try
                        {
                            int bytesToWrite = Math.Min(BlockSize, data.Length - byteOffset);
                            _port.Write(data, byteOffset, bytesToWrite);
                            byteOffset += bytesToWrite;
                            if (byteOffset < data.Length)
                            {
                                Thread.Sleep(BlockDelay);
                            }
                        }
                        catch (TimeoutException e)
                        {
                            // Only timeouts are caught here: the port is closed and the remaining
                            // bytes are not sent. Other exceptions propagate with the port left
                            // open.
                            CloseInternal();

                            throw new PrinterException(e);
                        }
                    }
                    while (byteOffset < data.Length);
                }
                else
                {
                    // Buffered bytes wait in DataBuffer until SendBuffer passes them here with now
                    // set.
                    if (data.Length != 0)
                    {
                        DataBuffer.Write(data, 0, data.Length);
                    }
                }
            }
        }

        public override void UpdateStatus()
        {
            lock (LockObject)
            {
                UpdateStatusInternal(true);
            }
        }

        private void UpdateStatusInternal(bool open)
        {
            // With checking off, the port is left untouched and StatusByte is fixed at 1.
            if (!PerformStatusCheck)
            {
                Status.StatusByte = 1;
                return;
            }

            // Starting at 0 means a closed port, a failed open or an unexpected reply all leave 0.
            Status.StatusByte = 0;

            if (open)
            {
                try
                {
                    OpenInternal();
                }
                catch (PrinterException)
                {
                    // A failed reopen is absorbed here; the port stays closed, so the query below
                    // is skipped.
                    CloseInternal();
                }
            }

            if (_port.IsOpen)
            {
                byte[] cmd = { 0x1b, 0x05, 0x01 };
                try
                {
                    _port.Write(cmd, 0, cmd.Length);

                    // The next byte is stored as status only when the first reply byte is 0x15;
                    // any other first byte leaves 0.
                    if ((byte)_port.ReadByte() == 0x15)
                    {
                        Status.StatusByte = (byte)_port.ReadByte();
                    }
                }
                catch (System.IO.IOException)
                {
                    CloseInternal();
                }
                catch (TimeoutException)
                {
                    CloseInternal();
                }
            }

            // The time is updated on every path except the early return when checking is off.
            Status.StatusTime = DateTime.Now;
        }
    }
}
