using System;
using System.IO.Ports;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
    /// <summary>
    /// FENVIVIA serial printer.
    /// </summary>
    internal class FENVIVIASerialPrinter : FENVIVIAPrinter
    {
        //
        // CONSTANTS //
        //

        const int BlockSize = 512;

        /// <summary>
        /// Delay, after sending a block, to allow the printer to comsume it.
        /// </summary>
        const int BlockDelay = 1;

        //
        // MEMBERS //
        //

        SerialPort _port;

        //
        // CONSTRUCTORS //
        //

        public FENVIVIASerialPrinter(ILogger logger) : base(logger) { }

        //
        // BASE ReceiptPrinterServer IMPLEMENTATION //
        //

        //
        // ReceiptPrinterServer - METHODS //
        //

        /// <summary>
        /// Closes the connection of the printer server after sending a prepared set of commands.
        /// </summary>
        public override bool Close()
        {
            lock (LockObject)
            {
                CloseInternal();
            }
            return true;
        }

        void CloseInternal()
        {
            // Initialize must run first, because _port is created only there. Closing an already
            // closed port does nothing.
            if (_port.IsOpen)
            {                
                _port.Close();
                // This refreshes status without reopening. With checks enabled the port is closed,
                // so this leaves StatusByte 0 (offline).
                this.UpdateStatusInternal(false);
            }
        }

        /// <summary>
        /// Initializes the printer server object.
        /// </summary>
        public override void Initialize(PrinterServerSettings settings)
        {
            // ReadTimeout bounds how long a status or drawer reply is awaited. Its expiry surfaces
            // as TimeoutException and closes the port.
            _port = new SerialPort()
            {
                PortName = $"COM{settings.ComPort}",
                BaudRate = settings.BaudRate,
                DataBits = 8,
                StopBits = StopBits.One,
                Parity = settings.Parity,
                ReadTimeout = 500,
                WriteTimeout = 1000
            };

            DiagnosticName = _port.PortName;

            // With RTS handshaking, DTR and RTS are asserted as soon as the port opens.
            if (settings.Handshake == Handshake.RequestToSend)
            {
                _port.DtrEnable = true;
                _port.RtsEnable = true;
            }

            _port.Handshake = settings.Handshake;
        }

        /// <summary>
        /// This reports whether the port is open, not whether Initialize ran. It fails if
        /// Initialize never ran.
        /// </summary>
        public override bool IsInitialized()
        {
            return _port.IsOpen;
        }

        /// <summary>
        /// Opens the connection of the printer server to prepare to receive commands for printing.
        /// </summary>
        public override void Open()
        {
            lock (LockObject)
            {
                OpenInternal();
            }
        }

        void OpenInternal()
        {
            if (!_port.IsOpen)
            {
                try
                {
                    _port.Open();
                }
                catch (ArgumentException e)
                {
                    // Status is marked before wrapping. With checks enabled that leaves StatusByte
                    // 0, so Status reads offline.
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

                // open = false queries status on the now open port without calling back into
                // OpenInternal.
                UpdateStatusInternal(false);
                if (!Status.IsOnline)
                {
                    throw new PrinterException("Printer not online.");
                }
            }
        }

        /// <summary>
        /// Returns the drawer status.
        /// </summary>
        /// <param name="drawer">Drawer ID</param>
        protected override CashDrawerStatus GetDrawerStatus(byte drawer)
        {
            lock (LockObject)
            {
                // Drawer 2 is never polled and always reads DROPPED.
                if (drawer == 2)
                {
                    return CashDrawerStatus.DROPPED;
                }

                if (_port == null || !_port.IsOpen)
                {
                    return CashDrawerStatus.DROPPED;
                }

                try
                {
                    const byte DC4 = 0x10;
                    const byte ENQ = 0x04;
                    const byte ONE = 0x01;

                    // This is the four-byte status request with parameter 1. The single reply byte
                    // is interpreted by PrinterStatus.KickOutConnector.
                    byte[] getStatus = new byte[4] { 0x1B, DC4, ENQ, ONE };
                    _port.Write(getStatus, 0, getStatus.Length);

                    var printerState = new PrinterStatus();
                    printerState.StatusByte = (byte)_port.ReadByte();
                    return printerState.KickOutConnector ? CashDrawerStatus.Closed : CashDrawerStatus.DROPPED;
                }
                catch (System.IO.IOException)
                {
                    // After an I/O error or the 500 ms read timeout the port is closed. Polls keep
                    // returning DROPPED until a send or status update reopens it.
                    CloseInternal();
                }
                catch (TimeoutException)
                {
                    CloseInternal();
                }
            }
            return CashDrawerStatus.DROPPED;
        }

        /// <summary>
        /// Sends the data to the printer server as part of a print command
        /// or other command to the printer server that sends data.
        /// </summary>
        /// <param name="data">The data to send to the printer server.</param>
        /// <param name="now"></param>
        public override void SendData(byte[] data, bool now)
        {
            lock (LockObject)
            {
                if (now)
                {
                    int writeCount = 0;
                    // Open the port - throws an exception if it can't
                    OpenInternal();

                    // try and write the data once the port is open
                    try
                    {
                        do
                        {
                            // Writes in 512-byte blocks with a 1 ms pause between blocks and none
                            // after the last. Example: 1300 bytes go as 512, 512 and 276 with two
                            // pauses.
                            int size = Math.Min(BlockSize, data.Length - writeCount);
                            _port.Write(data, writeCount, size);

                            // Insert a delay to let the printer process the blocks
                            writeCount += size;
                            if (writeCount < data.Length)
                            { 
                                Thread.Sleep(BlockDelay); 
                            }
                        }
                        while (writeCount < data.Length);
                    }
                    catch (TimeoutException e)
                    {
                        // Only a write timeout is caught here. It closes the port, so the next
                        // immediate send reopens it and checks status again.
                        CloseInternal();
                        throw new PrinterException(e);
                    }
                }
                else if (data.Length > 0)
                {
                    // The buffered path drops empty arrays.
                    WriteToBuffer(data);
                }
            }
        }

        /// <summary>
        /// Returns the printer status.
        /// </summary>
        public override void UpdateStatus()
        {
            lock (LockObject)
            {
                UpdateStatusInternal(true);
            }
        }

        void UpdateStatusInternal(bool open)
        {
            if (!this.PerformStatusCheck)
            {
                // With checks disabled the byte is forced to 1: online, door closed, paper
                // present. The port is not touched.
                Status.StatusByte = 1;
                return;
            }

            // Reset to 0 first, so any failure below leaves the printer reading as offline.
            Status.StatusByte = 0;

            if (open)
            {
                try
                {
                    // OpenInternal queries status itself and throws if offline. In that case the
                    // port is closed and the byte stays 0.
                    OpenInternal();
                }
                catch (PrinterException) { CloseInternal(); }                
            }

            if (_port.IsOpen)
            {
                const byte DC4 = 0x10;
                const byte ENQ = 0x04;
                const byte TWO = 0x02;

                // Request with parameter 2. FENVIVIAPrinterOfflineStatus reads bit 0x04 of the reply as
                // door open and bit 0x20 as paper out.
                byte[] command = new byte[] { 0x1B, DC4, ENQ, TWO };

                try
                {
                    _port.Write(command, 0, command.Length);
                    Status.StatusByte = (byte)_port.ReadByte();
                }
                catch (System.IO.IOException) { CloseInternal(); }
                catch (TimeoutException) { CloseInternal(); }
            }            

            // Stamped even when the query failed, so the time shows when the check ran, not when a
            // reply was last received.
            Status.StatusTime = DateTime.Now;
        }
    }    
}
