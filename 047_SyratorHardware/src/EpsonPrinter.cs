/*
 * Turns receipt formatting calls into printer command bytes and text, and collects them in one
 * shared in-memory buffer until SendBuffer hands the whole batch to a subclass's SendData(byte[],
 * bool) with now set to true. Style setters and print methods go through SendData(byte[]) or
 * SendData(string), which pass now as false. Strings with any character above 127 are sent as
 * Windows-1252 after a code-table select command; all others are sent as ASCII. Before a drawer is
 * opened, VerifyStatus refreshes the one PrinterOfflineStatus instance and throws if the printer
 * is offline, its door is open or it is out of paper. A timer callback polls drawer 1 and reports
 * each change.
 */
using System.Linq;
using Syrator;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
	using System.Net.Sockets;
	using System.IO.Ports;
	using System.IO;
	using System;
	using System.Threading;
	using Syrator.Net.Sockets;
	using System.Runtime.InteropServices;
	using System.Text;

	/// <summary>
	/// Thrown by VerifyStatus when the status byte is zero.
	/// </summary>
	public class PrinterOfflineException : Exception
	{
		public PrinterOfflineException() { }
	}
	/// <summary>
	/// Thrown by VerifyStatus when the byte is non-zero and has the door bit set.
	/// </summary>
	public class PrinterDoorOpenException : Exception
	{
		public PrinterDoorOpenException() { }
	}
	/// <summary>
	/// Thrown by VerifyStatus when the byte is non-zero, the door bit is clear and the paper bit is
	/// set.
	/// </summary>
	public class PrinterPaperOutException : Exception
	{
		public PrinterPaperOutException() { }
	}
	/// <summary>
	/// Decodes the single status byte read back from the printer. The subclasses store 0 before
	/// each query, so a failed query reads as offline.
	/// </summary>
	class PrinterOfflineStatus
	{
		const byte DOOR_OPEN = 0x4;
		const byte PAPER_OUT = 0x20; //32

		internal byte StatusByte { get; set; }
		internal DateTime StatusTime { get; set; }

		public override string ToString()
		{
			// Paper-out is checked before door-open, and both before offline, so a byte of 0x24
			// (0x20 | 0x04) reads "Out of Paper".
			if (IsPaperOut) return "Out of Paper";
			if (IsDoorOpen) return "Door Open";
			if (!IsOnline) return "Offline";
			return "Online";
		}

		public bool IsDoorOpen { get { return ((StatusByte & DOOR_OPEN) > 0); } }
		/// <summary>
		/// Any non-zero byte counts as online, including one that has only the door or paper bit
		/// set. The subclasses store 1 when status checks are off, so this reads true in that case.
		/// </summary>
		public bool IsOnline { get { return StatusByte != 0; } }
		public bool IsPaperOut { get { return ((StatusByte & PAPER_OUT) > 0); } }


	}
	public class PrinterStatus
	{
        public byte StatusByte { get; set; }
        public DateTime StatusTime { get; set; }

        /// <summary>
        /// Tests the bit worth 4 of StatusByte; IsOnline below tests the bit worth 8.
        /// </summary>
        public bool KickOutConnector => ((StatusByte & (0x1 << 2)) > 0);

        public bool IsOnline => ((StatusByte & (0x1 << 3)) > 0);
    }

	/// <summary>
	/// The subclasses supply the transport through SendData(byte[], bool), GetDrawerStatus,
	/// UpdateStatus, Open and Close. Every command built here reaches the device through SendData.
	/// </summary>
	abstract class EpsonPrinter : ReceiptPrinterServer, IDisposable
	{
		#region Constants
		protected const string NewLine = "\n";
		/// <summary>
		/// This is the table number that SelectCharacterCodeTable sends ahead of text encoded with
		/// Windows1252CodePage, so that bytes above 127 are read with the same mapping the encoder
		/// used.
		/// </summary>
		const byte Windows1252CharacterCodeTable = 16;
		const int Windows1252CodePage = 1252;
		#endregion Constants
		#region Fields
		private bool _canChangePrintStyleInLine;
		/// <summary>
		/// Guards _dataBuffer. SendBuffer replaces the stream while holding this lock, so writers
		/// must hold it as well.
		/// </summary>
		private object _dataBufferLock = new object();
        private MemoryStream _dataBuffer;

        /// <summary>
        /// Characters per line, taken from GetWidth; every padding and fill calculation is based on
        /// it.
        /// </summary>
        private readonly int _width;
        private readonly PrinterOfflineStatus _status = new PrinterOfflineStatus();
		#endregion Fields

		#region Properties

		protected PrinterLanguage Language { get; set; }
		protected EpsonBarcodeEncoding BarcodeType { get; set; }
		protected bool PerformStatusCheck { get; set;}
		/// <summary>
		/// Holds the combined print-mode bits. DoubleHeight and DoubleWidth each change only their
		/// own bit and then resend the whole byte, so setting one keeps the other.
		/// </summary>
		protected byte PrintMode { get; set; }
		public override bool CanChangePrintStyleInLine { get { return _canChangePrintStyleInLine; } }
		internal PrinterOfflineStatus Status { get { return _status; } }

		protected int Width { get { return _width; } }
		/// <summary>
		/// Counts characters placed on the current line by PrintText; PrintRight and PrintLineFeed
		/// set it back to 0. WidthRemaining clamps at zero, so a width of 42 with 50 consumed gives
		/// 0.
		/// </summary>
		int WidthConsumed { get; set; }
		int WidthRemaining { get { return Math.Max(Width - WidthConsumed, 0); } }

		public override bool Bold
		{
			set
			{
				if (value)
				{
					SendData(new byte[] { 0x1B, 0x45, 0x01 });
				}
				else
				{
					SendData(new byte[] { 0x1B, 0x45, 0x00 });
				}
			}
		}
		public override bool DoubleHeight
		{
			set
			{
				if (value)
				{
					PrintMode |= 0x10;
				}
				else
				{
					PrintMode = (byte)(PrintMode & ~0x10);
				}
				SendData(new byte[] { 0x1B, 0x21, PrintMode });
			}
		}
		public override bool DoubleWidth
		{
			set
			{
				// Unlike the other setters, this one also passes the value to the base setter.
				// PrintLeftRight and PrintLine read DoubleWidth to choose their layout.
				base.DoubleWidth = value;
				if (value)
				{
					PrintMode |= 0x20;
				}
				else
				{
					PrintMode = (byte)(PrintMode & ~0x20);
				}
				SendData(new byte[] { 0x1B, 0x21, PrintMode });
			}
		}
		public override JustificationType Justification
		{
			set
			{
				// A value other than Left, Center or Right keeps alignment 0, the same as Left.
				byte alignment = 0;
				switch (value)
				{
					case JustificationType.Left: alignment = 0; break;
					case JustificationType.Center: alignment = 1; break;
					case JustificationType.Right: alignment = 2; break;
				}
				SendData(new byte[] { 0x1B, 0x61, alignment });
			}
		}
		public override bool Red
		{
			set
			{
				if (value)
				{
					SendData(new byte[] { 0x1B, 0x72, 0x01 });
				}
				else
				{
					SendData(new byte[] { 0x1B, 0x72, 0x00 });
				}
			}
		}
		public override bool Reverse
		{
			set
			{
				if (value)
				{
					SendData(new byte[] { 0x1D, 0x42, 0x01 });
				}
				else
				{
					SendData(new byte[] { 0x1D, 0x42, 0x00 });
				}
			}
		}
		#endregion Properties
		#region Constructors

		protected EpsonPrinter(ILogger logger, PrinterServerType type) : base(logger)
		{
			// TM_U200's cannot change print style in line.
			_canChangePrintStyleInLine = (type != PrinterServerType.Epson_TM_U200);
            _dataBuffer = new MemoryStream();
            // GetWidth throws for any type other than the three it lists, so only those printer
            // types can be constructed.
            _width = GetWidth(type);
            PerformStatusCheck = true;
            PrintMode = 0;
            // Both drawers start as Closed, so the first timer tick reports a change only if
            // drawer 1 is already open.
            Drawer1Status = CashDrawerStatus.Closed;
            Drawer2Status = CashDrawerStatus.Closed;
        }
		#endregion Constructors
		#region Static Methods
		/// <summary>
		/// The result is cast to a single byte in PrintBarcode. There it is evaluated only after
		/// the position, height and width commands have already been passed to SendData.
		/// </summary>
		internal static EpsonBarcodeEncoding2 GetBarcodeEncoding(BarcodeSymbology symbology)
		{
			switch (symbology)
			{
				case BarcodeSymbology.Code39: return EpsonBarcodeEncoding2.CODE39;
				case BarcodeSymbology.Ean13: return EpsonBarcodeEncoding2.EAN13;
				case BarcodeSymbology.UPCA: return EpsonBarcodeEncoding2.UPCA;
				default: throw new NotSupportedException("BarcodeSymbology." + symbology.ToString() + " is not supported.");
			}
		}
		private int GetWidth(PrinterServerType type)
		{
			switch (type)
			{
				case PrinterServerType.Epson_TM_T88: return 42;
				case PrinterServerType.Epson_TM_T88_RESTICK: return 44;
				case PrinterServerType.Epson_TM_U200: return 33;
				default: throw new NotImplementedException();
			}
		}
		#endregion Static Methods
		#region Base Class Members
		/// <summary>
		/// This goes through the buffered path, so the cut happens only after SendBuffer.
		/// </summary>
		public override void Cut()
		{
            SendData(new byte[] { 0x1D, 0x56, 0 });
		}
		#endregion Base Class Members
		#region Abstract Methods
		/// <summary>
		/// With now true the subclass writes to the device straight away. With now false it appends
		/// to the pending buffer through WriteToBuffer.
		/// </summary>
		public abstract void SendData(byte[] data, bool now);
		#endregion Abstract Methods
		#region Implement IDisposable
		public void Dispose()
		{
			Dispose(true);
		}
		/// <summary>
		/// Releases only the pending buffer; bytes that were never passed to SendBuffer are
		/// dropped.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_dataBuffer.Dispose();
				_dataBuffer = null;
			}
		}
		#endregion Implement IDisposable
		#region Mono
		/// <summary>
		/// Polls only drawer 1. Timeout.Infinite as the period makes each run one-shot, and the
		/// finally block schedules the next run 100 ms later even if GetDrawerStatus throws, so one
		/// poll finishes before the next starts.
		/// </summary>
		protected override void OnTimer(object state)
		{
			// Monitor local cash drawer on the printer.
			try
			{
				CashDrawerStatus status = GetDrawerStatus(1);
                if (status != Drawer1Status)
                {
                    LogDiagnostic(string.Format("Drawer 1 Status Changed to " + (status == CashDrawerStatus.Closed ? "Closed" : "Open")));
                    // Drawer1Status is updated only after StatusChanged returns. If StatusChanged
                    // throws, the next tick sees the same difference and reports it again.
                    StatusChanged(1, status);
                    Drawer1Status = status;
                }
            }
			finally
			{
				// Always reschedule.
				Timer.Change(100, Timeout.Infinite);
			}
		}
		#endregion Mono
		#region Printer Members
		/// <summary>
		/// Holds LockObject across both the status check and the send, so no other locked status
		/// query or send can run between them. Any drawer number other than 1 gets the second
		/// command. Both commands use now=true, so they skip the buffer.
		/// </summary>
		public override void OpenDrawer(byte drawer)
		{
			lock (LockObject)
			{
				LogDiagnostic("Attempting cash drawer open");

				VerifyStatus();

				if (drawer == 1)
				{
					SendData(new byte[] { 0x1B, 0x70, 0x00, 0xF0, 0xF0 }, true);
				}
				else
				{
                    SendData(new byte[] { 0x1B, 0x70, 0x01, 0x40, 0xF0 }, true);
                }

				LogDiagnostic("Cash drawer opened");
			}
		}
		public override void PrintBarcode(string data, BarcodeSymbology symbology)
		{
			// Encoding.ASCII replaces non-ASCII characters with '?'. The length is sent as a
			// single byte, so 300 bytes of data would be announced as 44 (300 − 256).
			byte[] value = Encoding.ASCII.GetBytes(data);
			// Set readable character position.
			SendData(new byte[] { 0x1D, 0x48, 0x02 });
			// Set barcode height.
			SendData(new byte[] { 0x1D, 0x68, 0x30 });
			// Set barcode width.
			SendData(new byte[] { 0x1D, 0x77, 0x02 });
			// Print barcode selection.
			SendData(new byte[] { 0x1D, 0x6B, (byte)GetBarcodeEncoding(symbology) });
			// Send length.
			SendData(new byte[] { (byte)value.Length });
			// Send data.
			SendData(value);
            // Barcode should end with just \0
            SendData(new byte[2]);
		}
		/// <summary>
		/// Centres this one line, with its newline in the same string, and then sets back the
		/// justification value it read beforehand.
		/// </summary>
		public override void PrintCenteredLine(string line)
		{
			StringBuilder line2 = new StringBuilder();
			// Save current justification.
			var justification = Justification;
			Justification = JustificationType.Center;
			line2.Append(line);
			line2.Append(NewLine);
			SendData(line2.ToString());
			// Restore justification.
			Justification = justification;
		}

		/// <summary>
		/// Writes exactly Width characters, for example 42 on a TM_T88, and leaves WidthConsumed
		/// unchanged.
		/// </summary>
		public override void PrintFilledLine(char character)
		{
			StringBuilder line = new StringBuilder();
			line.Append(character, Width);
			line.Append(NewLine);
			SendData(line.ToString());
		}

		/// <summary>
		/// Builds only the left part of a double-width line; the caller appends the right text. For
		/// Width 42, left "  Total" and right "9.99": characterWidth 21, 2 leading spaces give
		/// halfPreceding 1, trimmed becomes " Total ", and remaining 21−7−4=10 pads it to 17.
		/// Adding the 4 right characters fills all 21 double-width cells.
		/// </summary>
		string AdjustDoubleWidthText(string left, int leftLength, int rightLength)
		{
			string filledLeft = string.Empty;
			left = left ?? string.Empty;

            // Each double-width character takes two columns, so only half as many fit on a line.
            int characterWidth = Width / 2;

			// Check for preceding whitespace.
			int preceding = 0;

			for (int i = 0; i < left.Length; i++)
			{
				if (left[i] != ' ') break;
				preceding++;
			}

			var halfPreceding = preceding / 2;

			// Trim preceding whitespace (before width checks).
			string trimmed = left.TrimStart();

			// Adjust for missing preceding spaces.
			trimmed = trimmed.PadLeft(trimmed.Length + halfPreceding);
			trimmed = trimmed.PadRight(trimmed.Length + halfPreceding);

			// Add the adjusted text.
			if (leftLength > 0) filledLeft = trimmed;

			// Fill beneath text, if character width is greater than left and right text combined.
			int remaining = characterWidth - leftLength - rightLength;

			// When the texts already fill or exceed characterWidth, no padding is added and the
			// right text follows directly.
			if (remaining > 0)
			{
				// Calculate spacing to push right text to the end of the character width.
				filledLeft = filledLeft.PadRight(filledLeft.Length + remaining);
			}

			return filledLeft;
		}
		/// <summary>
		/// Chooses one of three layouts: the double-width adjustment, truncation when the two texts
		/// together reach Width, or space padding between them. For Width 42, left "Tax" and right
		/// "1.00" get 35 spaces between them.
		/// </summary>
		public override void PrintLeftRight(string left, string right)
		{
			var line = new StringBuilder();
			int leftLength = (string.IsNullOrEmpty(left) ? 0 : left.Length);
			int rightLength = (string.IsNullOrEmpty(right) ? 0 : right.Length);
            

            if (DoubleWidth)
            {
                string adjustedText = AdjustDoubleWidthText(left, leftLength, rightLength);
                line.Append(adjustedText);
            }
			else if ((leftLength + rightLength) >= Width)
			{
				// Because leftLength + rightLength >= Width here, left is always longer than
				// start, so Substring stays in range. For left 30 and right 15: start = 42−15−1 =
				// 26, then 26 characters + space + 15 = 42. If right alone is at least Width,
				// start is 0 and only a space comes before right.
				int start = Math.Max(Width - rightLength - 1, 0);
				line.Append((left ?? string.Empty).Substring(0, start));
				line.Append(' ');
			}
			else
			{
				if (leftLength > 0) line.Append(left);
				int remaining = (Width - leftLength - rightLength);

				if (remaining > 0)
				{
                    line.Append(' ', remaining);
				}
			}
            
            if (rightLength > 0) line.Append(right);
            
            // Terminate the string with a new line.
            line.Append(NewLine);
			SendData(line.ToString());
		}
       
        /// <summary>
        /// The image number goes into the command unchanged; the command is buffered like all other
        /// output.
        /// </summary>
        public override void PrintImage(byte imageNumber)
		{
            SendData(new byte[] { 0x1C, 0x70, imageNumber, 0x00 });
		}

        
		/// <summary>
		/// Sends the three parts with a justification change before the center and right parts,
		/// then leaves justification Left rather than the value that was set before the call.
		/// </summary>
		public override void PrintLeftCenterRight(string left, string center, string right)
		{
            // Start line.
            SendData(left);

			Justification = JustificationType.Center;
            SendData(center);

            Justification = JustificationType.Right;
            SendData(right);

            Justification = JustificationType.Left;

			// End line.
            SendData(NewLine);
		}
		public override void PrintLine(string line)
		{
			// Only one split is made, at the last space. With width 42, "Thank you for shopping
			// today" (28 characters) splits at index 22, so the first line "Thank you for
			// shopping" is still longer than 21.
			if (DoubleWidth && line.Length > (Width / 2))
			{
				var index = line.LastIndexOf(' ');

				if (index > 0)
				{
					// Split it.
					SendData(line.Substring(0, index));
                    SendData(NewLine);

					string remaining = line.Substring(index + 1);

					// A remainder that is empty or only whitespace, as after a trailing space, is
					// dropped instead of printing a blank line.
					if (!string.IsNullOrWhiteSpace(remaining))
					{
						SendData(remaining);
                        SendData(NewLine);
					}
				}
				else
				{
					// Send it all.
					SendData(line);
                    SendData(NewLine);
				}
			}
			else
			{
				SendData(line);
                SendData(NewLine);
			}
		}
		public override void PrintLineFeed()
		{
			// Sends a space before the newline, and starts column counting again for PrintText and
			// PrintRight.
			SendData(" " + "\n");
			WidthConsumed = 0;
		}
		/// <summary>
		/// Empty or null data returns before anything is sent. The other four commands are sent in
		/// order: the model select, the size select, the store command with its length, and then
		/// the print command.
		/// </summary>
		public override void PrintQRCode(string data)
		{
			if (string.IsNullOrEmpty(data))
				return;

			//Select the Qr code library
			byte[] m1 = { 0x1d, 0x28, 0x6b, 0x03, 0x00, 0x31, 0x43, 0x03 };
            SendData(m1);
			//Select the  size
			byte[] m2 = { 0x1d, 0x28, 0x6b, 0x03, 0x00, 0x31, 0x45, 0x31 };
            SendData(m2);

			//function 180 store the symbol data
			int length = data.Length + 3;
			byte dataByteLength1 = (byte)(length % 256);
			byte dataByteLength2 = (byte)(length / 256);
			byte[] m3 = { 0x1d, 0x28, 0x6b, dataByteLength1, dataByteLength2, 0x31, 0x50, 0x30 };
            SendData(m3);

            SendData(Encoding.ASCII.GetBytes(data));
			//function 181 print the symbol data in the Symbole storage area
			byte[] m5 = { 0x1d, 0x28, 0x6b, 0x03, 0x00, 0x31, 0x51, 0x30 };
            SendData(m5);
		}
		/// <summary>
		/// Right-aligns within what PrintText has left on the line. For Width 42 after
		/// PrintText("Qty: 3"), WidthRemaining is 36, so "5.00" gets 32 spaces. Text as long as or
		/// longer than the remainder gets no padding.
		/// </summary>
		public override void PrintRight(string right)
		{
			StringBuilder line = new StringBuilder();

			if (right.Length < WidthRemaining)
			{
				line.Append(' ', WidthRemaining - right.Length);
			}

			line.Append(right);
			line.Append(NewLine);
			SendData(line.ToString());
			WidthConsumed = 0;
		}
		/// <summary>
		/// Adds no newline and only counts the characters. PrintRight later uses that count to
		/// finish the same line.
		/// </summary>
		public override void PrintText(string text)
		{
			SendData(text);
			WidthConsumed += text.Length;
		}
		#endregion Epson Members
		/// <summary>
		/// Buffered like other output, so it reaches the printer just ahead of the text that needed
		/// it.
		/// </summary>
		private void SelectCharacterCodeTable(byte n)
        {
            SendData(new byte[] { 0x1B, 0x74, n });
        }
        /// <summary>
        /// The length is logged before the lock is taken. The stream is swapped under the lock and
        /// the bytes are sent outside it, so writes made during the send go into the new buffer.
        /// </summary>
        public override void SendBuffer()
        {
            LogDiagnostic(string.Format("Sending buffer of {0} length", _dataBuffer.Length));
            byte[] data;

            lock (_dataBufferLock)
            {
                data = _dataBuffer.ToArray();
                _dataBuffer.Dispose();
                _dataBuffer = new MemoryStream();
            }

            SendData(data, true);
        }

        public void SendData(byte[] data)
        {
            // Null and empty arrays are dropped here, so subclasses never buffer them through this
            // path.
            if (!ArrayHelper.IsNullOrEmpty(data))
                SendData(data, false);
        }

        public void SendData(string data)
        {
            if (!string.IsNullOrEmpty(data))
            {
                byte[] bytes;

                // A single character above 127, as in "Café", switches the whole string to
                // Windows-1252. The code-table command is sent again for each such string.
                if (data.ToCharArray().Any(i => i > 127))
                {
                    SelectCharacterCodeTable(Windows1252CharacterCodeTable);
                    bytes = Encoding.GetEncoding(Windows1252CodePage).GetBytes(data);
                }
                else
                {
                    bytes = Encoding.ASCII.GetBytes(data);
                }

                SendData(bytes);
            }
        }

        /// <summary>
        /// By default this does one refresh; the TCP subclass overrides it to retry.
        /// </summary>
        protected virtual void UpdateStatusRetry()
        {
            UpdateStatus();
        }

        void VerifyStatus()
        {
            LogDiagnostic("Verifying status");

            UpdateStatusRetry();

            // Offline is checked first. Because IsOnline only means non-zero, the door and paper
            // checks below only run on a byte that came back from the printer.
            if (!_status.IsOnline)
            {
                LogDiagnostic("Printer offline");
                throw new PrinterOfflineException();
            }
            if (_status.IsDoorOpen)
            {
                LogDiagnostic("Printer door open");
                throw new PrinterDoorOpenException();
            }
            if (_status.IsPaperOut)
            {
                LogDiagnostic("Printer out of paper");
                throw new PrinterPaperOutException();
            }

            LogDiagnostic("Printer online");
        }

        /// <summary>
        /// Takes the same lock that SendBuffer uses when swapping the stream, so no write can land
        /// in a stream that has already been disposed.
        /// </summary>
        protected void WriteToBuffer(byte[] data)
        {
            lock (_dataBufferLock)
            {
                _dataBuffer.Write(data, 0, data.Length);
            }
        }
	}
}
