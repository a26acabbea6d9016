using System;
using System.IO;
using Microsoft.Extensions.Logging;
using System.Text;
using System.Threading;

namespace Syrator.Hardware
{
    /// <summary>
    /// Builds text and escape-command bytes for a 44-column receipt printer. SendData(byte[]) and
    /// SendData(string) use the buffered path (now = false). SendBuffer pushes the accumulated
    /// bytes through the transport-specific SendData(byte[], bool).
    /// </summary>
    internal abstract class FENVIVIAPrinter : ReceiptPrinterServer, IDisposable
    {
        //
        // CONSTANTS //
        //

        const int _width = 44;
        /// <summary>
        /// Every line ends in a single LF byte with no CR.
        /// </summary>
        protected const string NewLine = "\n";

        //
        // MEMBERS //
        //

        readonly FENVIVIAPrinterOfflineStatus _status = new FENVIVIAPrinterOfflineStatus();
        /// <summary>
        /// This lock is separate from LockObject. It guards only the swap and append on
        /// _dataBuffer, so buffering never waits on a slow port write.
        /// </summary>
        private object _dataBufferLock = new object();
        MemoryStream _dataBuffer;

        //
        // PROPERTIES //
        //

        protected PrinterLanguage Language { get; set; }
        protected FENVIVIABarcodeEncoding BarcodeType { get; set; }
        public override bool CanChangePrintStyleInLine { get { return true; } }
        protected bool PerformStatusCheck { get; set; }
        protected byte PrintMode { get; set; }
        internal FENVIVIAPrinterOfflineStatus Status { get { return _status; } }
        protected int Width { get { return _width; } }
        /// <summary>
        /// This counts characters sent by PrintText since the last PrintRight or PrintLineFeed.
        /// </summary>
        int WidthConsumed { get; set; }
        /// <summary>
        /// Clamped at zero: with 50 characters consumed this gives 0, not -6.
        /// </summary>
        int WidthRemaining { get { return Math.Max(Width - WidthConsumed, 0); } }

        //
        // CONSTRUCTORS //
        //

        protected FENVIVIAPrinter(ILogger logger) : base(logger)
        {
            // Status checks are on by default. PrintMode 0 means every ESC ! mode bit is clear.
            _dataBuffer = new MemoryStream();
            PerformStatusCheck = true;
            PrintMode = 0;
            // Both drawers start as DROPPED, so the first poll that reads CLOSED raises
            // StatusChanged.
            Drawer1Status = CashDrawerStatus.DROPPED;
            Drawer2Status = CashDrawerStatus.DROPPED;
        }

        //
        // METHODS //
        //

        static FENVIVIABarcodeEncoding2 GetBarcodeEncoding(BarcodeSymbology symbology)
        {
            switch (symbology)
            {
                case BarcodeSymbology.Code39: return FENVIVIABarcodeEncoding2.CODE39;
                case BarcodeSymbology.Ean13: return FENVIVIABarcodeEncoding2.EAN13;
                default: throw new NotSupportedException($"BarcodeSymbology.{symbology} is not supported.");
            }
        }

        //
        // <IDisposable> //
        //

        //
        // METHODS //
        //

        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// There is no finalizer, so the buffer is released only by an explicit Dispose. Afterwards
        /// _dataBuffer is null and any buffering call fails.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dataBuffer.Dispose();
                _dataBuffer = null;
            }
        }

        public void SendData(byte[] data)
        {
            if (!data.IsNullOrEmpty())
            {
                this.SendData(data, false);
            }
        }

        public void SendData(string data)
        {
            if (!string.IsNullOrEmpty(data))
            {
                // Encoding.ASCII replaces any character above 127 with '?', so accented text
                // prints as question marks.
                this.SendData(Encoding.ASCII.GetBytes(data));
            }
        }

        public abstract void SendData(byte[] data, bool now);

        /// <summary>
        /// Only drawer 1 is polled. StatusChanged is raised before Drawer1Status is updated, so
        /// handlers still see the old value.
        /// </summary>
        protected override void OnTimer(object state)
        {
            try
            {
                var drawer1Status = this.GetDrawerStatus(1);
                if (drawer1Status != Drawer1Status)
                {
                    StatusChanged(1, drawer1Status);
                    Drawer1Status = drawer1Status;
                }
            }
            finally
            {
                // Re-armed as one-shot in finally, so polling continues after an exception and
                // polls never overlap. The 100 ms runs from the end of one poll to the start of
                // the next.
                Timer.Change(100, Timeout.Infinite);
            }
        }

        //
        // <IPrinterServer> //
        //

        //
        // METHODS //
        //

        /// <summary>
        /// Prints the specified input line on the line by itself and aligns it to the center on the page.
        /// </summary>
        /// <param name="line">The line to be printed.</param>
        public override void PrintCenteredLine(string line)
        {
            StringBuilder builder = new StringBuilder();
            JustificationType justification = this.Justification;
            // The centering command is buffered ahead of the text. The earlier justification is
            // re-sent after the newline, so only this one line is centered.
            this.Justification = JustificationType.Center;
            builder.Append(line);
            builder.Append(NewLine);
            this.SendData(builder.ToString());
            this.Justification = justification;
        }

        /// <summary>
        /// Prints a line containing the specified fill character to the limits of the paper.
        /// </summary>
        /// <param name="character">The character to be filled on the line.</param>
        public override void PrintFilledLine(char character)
        {
            StringBuilder builder = new StringBuilder();
            // Exactly Width characters, then LF: '-' gives 44 dashes.
            builder.Append(character, this.Width);
            builder.Append(NewLine);
            this.SendData(builder.ToString());
        }

        /// <summary>
        /// Prints an image that may be stored on the printer itself.
        /// </summary>
        /// <param name="imageNumber">A byte that represents the number of the image to be printed.</param>
        public override void PrintImage(byte imageNumber)
        {
            // Stored images are not supported by this printer family; callers always get
            // NotSupportedException.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Prints the left input string aligned to the left of the page and prints the right input string aligned
        /// to the right of the page. This method allows for floating word wrapped characters left and right by placing
        /// empty string in either side. 
        /// </summary>
        /// <param name="left">The string to print on the left side of the page.</param>
        /// <param name="right">The string to print on the right side of the page.</param>
        public override void PrintLeftRight(string left, string right)
        {
            StringBuilder builder = new StringBuilder();
            int leftLength = string.IsNullOrEmpty(left) ? 0 : left.Length;
            int rightLength = string.IsNullOrEmpty(right) ? 0 : right.Length;
            // When both parts together reach 44 columns, left is cut so that left, one space and
            // right fill exactly 44. Example: left 30, right 20 keeps 44 - 20 - 1 = 23 characters
            // of left.
            if ((leftLength + rightLength) >= this.Width)
            {
                int charsToRemove = Math.Max(this.Width - rightLength - 1, 0);
                builder.Append((left ?? string.Empty).Substring(0, charsToRemove));
                builder.Append(' ');
            }
            else
            {
                if (leftLength > 0)
                {
                    builder.Append(left);
                }
                // Padding fills the gap so right ends at column 44. Example: left 10, right 8
                // gives 26 spaces.
                int padding = this.Width - leftLength - rightLength;
                if (padding > 0)
                {
                    builder.Append(' ', padding);
                }
            }
            if (rightLength > 0)
            {
                builder.Append(right);
            }
            // No newline is appended, so the caller ends the line.
            this.SendData(builder.ToString());
        }

        /// <summary>
        /// Prints the left input string aligned to the left of the page, print the center string centered on the page,
        /// and prints the right input string aligned to the right of the page.
        /// </summary>
        /// <param name="left">The string to print on the left side of the page.</param>
        /// <param name="center">The string of the center of the page.</param>
        /// <param name="right">The string to print on the right side of the page.</param>
        public override void PrintLeftCenterRight(string left, string center, string right)
        {
            // This relies on the printer changing justification mid-line
            // (CanChangePrintStyleInLine). A null or empty part sends nothing. Left justification
            // is restored before the closing newline.
            this.SendData(left);
            this.Justification = JustificationType.Center;
            this.SendData(center);
            this.Justification = JustificationType.Right;
            this.SendData(right);
            this.Justification = JustificationType.Left;
            this.SendData(NewLine);
        }

        /// <summary>
        /// Prints the specified string.
        /// </summary>
        /// <param name="line">The line to be printed.</param>
        public override void PrintLine(string line)
        {
            this.SendData(line);
            this.SendData(NewLine);
        }

        /// <summary>
        /// Prints a blank line.
        /// </summary>
        public override void PrintLineFeed()
        {
            this.SendData(" " + NewLine);
            // This resets the column count, so the next PrintText and PrintRight pair starts from
            // column 0.
            WidthConsumed = 0;
        }

        /// <summary>
        /// Prints the input string aligned to the right of the page.  This method is generally
        /// used after the PrintText method to print the rest of the line.
        /// </summary>
        /// <param name="right">The string to be printed on the right side of the page.</param>
        public override void PrintRight(string right)
        {
            StringBuilder builder = new StringBuilder();
            // Pads to right-align within what PrintText left. Example: after PrintText("Total") 39
            // columns remain, so "12.50" gets 34 spaces. When right is as long as the remaining
            // space or longer, no padding is added.
            if (right.Length < this.WidthRemaining)
            {
                builder.Append(' ', this.WidthRemaining - right.Length);
            }
            builder.Append(right);
            this.SendData(builder.ToString());
            // No newline is sent here. Only the column count is reset.
            WidthConsumed = 0;
        }

        /// <summary>
        /// Prints the input string aligned to the left of the page.  This method is generally
        /// used in succession with the PrintRight method.  This method may be used when a left
        /// and right input does not fit on one single line.
        /// </summary>
        /// <param name="text">The string to be printed on the left side of the page.</param>
        public override void PrintText(string text)
        {
            this.SendData(text);
            // This counts characters only; double width or other print modes do not change it.
            WidthConsumed += text.Length;
        }
        /// <summary>
        /// Cuts the paper.
        /// </summary>
        public override void Cut()
        {
            this.SendData(new byte[] { 0x1D, 0x56, 0x00 });
        }

        /// <summary>
        /// Sets or returns a Boolean that determines whether or not input strings are printed
        /// with a bold font.
        /// </summary>
        public override bool Bold
        {
            // Only the setter is overridden here. Each assignment buffers the command even if the
            // value is unchanged.
            set
            {
                if (value)
                {
                    this.SendData(new byte[] { 0x1B, 0x45, 0x01 });
                }
                else
                {
                    this.SendData(new byte[] { 0x1B, 0x45, 0x00 });
                }
            }
        }
        /// <summary>
        /// Sets or returns a Boolean that determines whether or not input strings are printed
        /// with a double height.
        /// </summary>
        public override bool DoubleHeight
        {
            set
            {
                if (value)
                {
                    // PrintMode keeps all ESC ! bits together because that command sets every mode
                    // bit at once. Example: height and width on gives 0x30; turning height off
                    // leaves 0x20.
                    this.PrintMode |= 0x10;
                }
                else
                {
                    this.PrintMode &= 0xEF;
                }
                this.SendData(new byte[] { 0x1B, 0x21, this.PrintMode });
            }
        }
        /// <summary>
        /// Sets or returns a Boolean that determines whether or not input strings are printed
        /// with a double width.
        /// </summary>
        public override bool DoubleWidth
        {
            set
            {
                if (value)
                {
                    this.PrintMode |= 0x20;
                }
                else
                {
                    this.PrintMode &= 0xDF;
                }
                this.SendData(new byte[] { 0x1B, 0x21, this.PrintMode });
            }
        }
        /// <summary>
        /// Sets or returns a value that determines the justification of input strings.
        /// </summary>
        public override JustificationType Justification
        {
            set
            {
                // An unlisted JustificationType value sends 0x00, the same as Left.
                byte alignment = 0x00;
                switch (value)
                {
                    case JustificationType.Left:
                        alignment = 0x00;
                        break;
                    case JustificationType.Center:
                        alignment = 0x01;
                        break;
                    case JustificationType.Right:
                        alignment = 0x02;
                        break;
                }
                this.SendData(new byte[] { 0x1B, 0x61, alignment });
            }
        }
        /// <summary>
        /// Sets or returns a Boolean that determines whether or not input strings are printed
        /// in red.
        /// </summary>
        public override bool Red
        {
            set
            {
                if (value)
                {
                    this.SendData(new byte[] { 0x1B, 0x72, 0x01 });
                }
                else
                {
                    this.SendData(new byte[] { 0x1B, 0x72, 0x00 });
                }
            }
        }
        /// <summary>
        /// Sets or returns a Boolean that determines whether or not input strings are printed
        /// with a reverse color scheme.
        /// </summary>
        public override bool Reverse
        {
            set
            {
                if (value)
                {
                    this.SendData(new byte[] { 0x1D, 0x42, 0x01 });
                }
                else
                {
                    this.SendData(new byte[] { 0x1D, 0x42, 0x00 });
                }
            }
        }

        //
        // METHODS //
        //

        void VerifyStatus()
        {
            this.LogDiagnostic($"Verifying status");
            this.UpdateStatusRetry();

            // Online is checked first. FENVIVIAPrinterOfflineStatus treats a zero byte (no reply) as
            // offline before the door and paper bits are examined.
            if (!_status.IsOnline)
            {
                throw new PrinterOfflineException();
            }
            if (_status.IsDoorOpen)
            {
                throw new PrinterDoorOpenException();
            }
            if (_status.IsPaperOut)
            {
                throw new PrinterPaperOutException();
            }
        }

        /// <summary>
        /// Opens the specified cash drawer.
        /// </summary>
        /// <param name="drawer">The drawer number to open.</param>
        public override void OpenDrawer(byte drawer)
        {
            lock (LockObject)
            {
                this.LogDiagnostic($"Attempting cash drawer open");

                // Throws before any kick bytes are sent when the printer is offline, the door is
                // open or paper is out.
                this.VerifyStatus();

                // send exact command sequence as per spec                
                if (drawer == 1)
                {
                    // ESC p 0 240 240 - pulse drawer kick-out pin 2
                    this.SendData(new byte[] { 0x1B, 0x70, 0x00, 0xF0, 0xF0 }, true);
                }
                else
                {
                    // ESC p 1 64 240 - pulse drawer kick-out pin 5
                    this.SendData(new byte[] { 0x1B, 0x70, 0x01, 0x40, 0xF0 }, true);
                }
                this.LogDiagnostic($"Cash drawer opened");
            }
        }

        /// <summary>
        /// Prints the specified data as a barcode.
        /// </summary>
        /// <param name="data">The string to be printed as a barcode.</param>
        /// <param name="symbology">The barcode symbology to use.</param>
        public override void PrintBarcode(string data, BarcodeSymbology symbology)
        {
            // The length goes out as a single byte, so data must be at most 255 ASCII bytes.
            var sendData = System.Text.Encoding.ASCII.GetBytes(data);

            this.SendData(new byte[] { 0x1D, 0x48, 0x02 }); // Print HRI below barcode
            this.SendData(new byte[] { 0x1D, 0x68, 0x30 }); // Barcode height is 48 dots (big)
            this.SendData(new byte[] { 0x1D, 0x77, 0x02 }); // set bar code width
            // The three setup commands above are already buffered. An unsupported symbology throws
            // here and leaves those bytes in the buffer.
            this.SendData(new byte[] { 0x1D, 0x6b, (byte)GetBarcodeEncoding(symbology) });  // print bar code using the encoding of the symbology
            this.SendData(new byte[] { (byte)sendData.Length });  // send length of bar
            this.SendData(sendData);            // send bar code            
            this.SendData(new byte[2]);            // send two trailing null bytes
        }

        /// <summary>
        /// Attempts to print as a QR code, although this feature is not supported in our model because the printer
        /// mechanism is not capable.
        /// </summary>
        /// <param name="data">The data to use in building the QR code.</param>
        public override void PrintQRCode(string data)
        {

        }

        /// <summary>
        /// Sends the print data buffered by previous print calls to the printer and starts a new buffer.
        /// </summary>
        public override void SendBuffer()
        {
            this.LogDiagnostic($"Sending buffer of {_dataBuffer.Length} length");
            byte[] data;
            // Swapping streams under the buffer lock means a concurrent WriteToBuffer lands either
            // in the captured bytes or in the new stream. The port write then happens outside this
            // lock.
            lock (_dataBufferLock)
            {
                data = _dataBuffer.ToArray();
                _dataBuffer.Dispose();
                _dataBuffer = new MemoryStream();
            }

            // The buffer has already been replaced, so if this send throws, these bytes are not
            // kept.
            this.SendData(data, true);
        }

        /// <summary>
        /// Makes a single attempt here; it is virtual so subclasses can add retries.
        /// </summary>
        protected virtual void UpdateStatusRetry()
        {
            this.UpdateStatus();
        }

        protected void WriteToBuffer(byte[] data)
        {
            lock (_dataBufferLock)
            {
                _dataBuffer.Write(data, 0, data.Length);
            }
        }
    }
}
