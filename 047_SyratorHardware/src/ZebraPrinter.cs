using System;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
    /// <summary>
    /// Basic Zebra printer device.
    /// </summary>
    internal abstract class ZebraPrinter : ReceiptPrinterServer, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZebraPrinter"/> class.
        /// </summary>
        protected ZebraPrinter(ILogger logger) : base(logger)
        {
            // The buffer exists from construction, so buffered SendData calls can be made before
            // Initialize or Open.
            DataBuffer = new MemoryStream();

            // Status polling is on; while on, each status update opens the port and queries the
            // printer.
            PerformStatusCheck = true;

            // Both drawers start as Unavailable so the first poll that reads a different value
            // raises StatusChanged.
            Drawer1Status = CashDrawerStatus.Unavailable;
            Drawer2Status = CashDrawerStatus.Unavailable;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to check status.
        /// </summary>
        /// <value>
        /// <c>true</c> if [perform status check]; otherwise, <c>false</c>.
        /// </value>
        protected bool PerformStatusCheck { get; set; }

        /// <summary>
        /// Data buffer.
        /// </summary>
        protected MemoryStream DataBuffer;

        /// <summary>
        /// "Empties" the data buffer.
        /// </summary>
        public void ClearBuffer()
        {
            // After Dispose the buffer is null; this check lets ClearBuffer still run and leaves a
            // fresh, empty stream.
            if (DataBuffer != null)
            {
                DataBuffer.Dispose();
            }

            DataBuffer = new MemoryStream();
        }

        /// <summary>
        /// Sends data to printer; or stores data for later transmission.
        /// </summary>
        /// <param name="data">Data to be sent or stored.</param>
        /// <param name="now">True to send data immediately or false to buffer.</param>
        public abstract void SendData(byte[] data, bool now);

        /// <summary>
        /// Stores data for later transmission to the printer.
        /// </summary>
        /// <param name="data">Data to be stored.</param>
        public void SendData(byte[] data)
        {
            SendData(data, false);
        }

        /// <summary>
        /// Stores string data for later transmission to the printer.
        /// </summary>
        /// <param name="sData">String data to be stored.</param>
        public void SendData(string sData)
        {
            // Characters outside ASCII are replaced during encoding, so receipt text must be ASCII
            // to print as written.
            SendData(Encoding.ASCII.GetBytes(sData));
        }

        protected override void OnTimer(object state)
        {
            try
            {
                // Only drawer 1 is polled, and Drawer2Status is never updated here.
                CashDrawerStatus i = GetDrawerStatus(1);
                if (i != Drawer1Status)
                {
                    // The event fires before the stored status changes, so handlers still see the
                    // old value in Drawer1Status.
                    StatusChanged(1, i);
                    Drawer1Status = i;
                }
            }
            finally
            {
                // The timer is one-shot and re-armed here, even after an exception, so polls never
                // overlap and resume 100 ms after each finishes.
                Timer.Change(100, Timeout.Infinite);
            }
        }

        public override void PrintCenteredLine(string line)
        {
            // The previous justification is restored afterwards; this needs the base class getter,
            // because this class only overrides the setter.
            var originalJustificationType = Justification;
            Justification = JustificationType.Center;
            PrintLine(line);
            Justification = originalJustificationType;
        }

        public override void PrintFilledLine(char character)
        {
        }

        public override void PrintImage(byte imageNumber)
        {
            throw new NotSupportedException();
        }

        public override void PrintLeftRight(string left, string right)
        {
            // Justification is sent between the segments as in-line commands, so each segment
            // keeps its own alignment on the same line before the newline.
            SendData(left);

            Justification = JustificationType.Right;
            SendData(right);

            // The line always ends in left justification, whatever the justification was before
            // the call.
            Justification = JustificationType.Left;
            SendData("\n");
        }

        public override void PrintLeftCenterRight(string left, string center, string right)
        {
            SendData(left);

            Justification = JustificationType.Center;
            SendData(center);

            Justification = JustificationType.Right;
            SendData(right);

            Justification = JustificationType.Left;
            SendData("\n");
        }

        public override void PrintLine(string line)
        {
            // Text is only buffered; nothing reaches the printer until SendBuffer.
            SendData(line);
            SendData("\n");
        }

        public override void PrintLineFeed()
        {
            SendData(new byte[] { 0x0a });
        }

        public override void PrintRight(string right)
        {
            Justification = JustificationType.Right;
            SendData(right);
            Justification = JustificationType.Left;
            SendData("\n");
        }

        public override void PrintText(string text)
        {
            SendData(text);
        }

        public override void Cut()
        {
            // "Partial Paper Cut"
            SendData(new byte[] { 0x1e, 0x30 });
        }

        public override bool Bold
        {
            set
            {
                if (value)
                {
                    // Emphasis;
                    SendData(new byte[] { 0x1b, 0x42, 0x01 });
                }
                else
                {
                    // Normal;
                    SendData(new byte[] { 0x1b, 0x42, 0x00 });
                }
            }
        }

        public override bool DoubleHeight
        {
            set
            {
                if (value)
                {
                    // On
                    SendData(new byte[] { 0x1b, 0x68, 0x01 });
                }
                else
                {
                    // Off
                    SendData(new byte[] { 0x1b, 0x68, 0x00 });
                }
            }
        }

        public override bool DoubleWidth
        {
            set
            {
                if (value)
                {
                    // On
                    SendData(new byte[] { 0x1b, 0x77, 0x01 });
                }
                else
                {
                    // Off
                    SendData(new byte[] { 0x1b, 0x77, 0x00 });
                }
            }
        }

        /// <summary>
        ///     Sets currently selected text justification.
        /// </summary>
        public override JustificationType Justification
        {
            set
            {
                // Values other than Left, Center and Right fall back to left justification.
                byte val = 0x00; // Left
                switch (value)
                {
                    case JustificationType.Left:
                        val = 0x00;
                        break;
                    case JustificationType.Center:
                        val = 0x01;
                        break;
                    case JustificationType.Right:
                        val = 0x02;
                        break;
                }

                SendData(new[] { (byte)0x1b, (byte)0x4e, val });
            }
        }

        public override bool Red
        {
            set
            {
            }
        }

        public override bool Reverse
        {
            set
            {
                if (value)
                {
                    //// Reverse printing on
                    SendData(new byte[] { 0x1b, 0x54, 0x01 });
                }
                else
                {
                    //// Reverse printing off
                    SendData(new byte[] { 0x1b, 0x54, 0x00 });
                }
            }
        }

        private void VerifyStatus()
        {
            UpdateStatus();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only Dispose(true) clears the buffer, and after that any buffered SendData
                // throws on the null buffer.
                DataBuffer.Dispose();
                DataBuffer = null;
            }
        }

        #endregion

        public override void OpenDrawer(byte drawer)
        {
            lock (LockObject)
            {
            }
        }

        public override void PrintBarcode(string data, BarcodeSymbology symbology)
        {
        }

        public override void PrintQRCode(string data)
        {
        }

        public override void SendBuffer()
        {
            try
            {
                // The buffer is cleared even when sending fails, so a failed receipt is dropped
                // rather than resent with the next one.
                SendData(DataBuffer.ToArray(), true);
            }
            finally
            {
                ClearBuffer();
            }
        }
    }
}
