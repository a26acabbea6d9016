/*
 * Drives a serial label printer by turning text and formatting calls into printer command bytes,
 * which are held in a MemoryStream until they are written to the serial port. Formatting setters
 * and PrintText queue Command objects into one JustificationDirective per justification, chosen by
 * the current Justification. The Print*Line methods, line feeds, SendBuffer and Cut first replay
 * those queues through DequeueCommands, which measures characters, caps each justification's text,
 * computes start positions and then emits mode, position and text bytes. The dots used on the
 * current label are tracked so that a line which would not fit forces a form feed and a fresh page
 * setup. Initialize must run before Open, status updates or sending do anything, since each
 * returns early while no port exists.
 */
using Syrator.Diagnostics;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;

namespace Syrator.Hardware
{
    internal class EpsonTmL90Printer : LabelPrinterServer, IDisposable
    {
        #region Private Classes

        /// <summary>
        /// Empty base so the four command kinds can share one queue. Replay code switches on the
        /// concrete type, and DequeueCommands throws NotSupportedException for any other subclass.
        /// </summary>
        private abstract class Command
        {
        }

        /// <summary>
        /// Queue of commands for one justification, plus the layout data computed from it before
        /// replay: cumulative character end positions in dots, the same positions split into
        /// wrapped lines relative to each line start, an optional cap on printable characters, and
        /// start positions for unwrapped text and for the last wrapped line.
        /// </summary>
        private class JustificationDirective
        {
            #region Internal Properties

            internal bool ContainsDoubleHeight { get; set; }
            internal bool ContainsText { get; set; }
            /// <summary>
            /// Null means no limit was found. Otherwise it is the number of leading characters
            /// whose end positions stay within the allowed width, as set by the
            /// CalculateMaximumCharacterCount methods.
            /// </summary>
            internal byte? MaximumCharacterCount { get; set; }
            /// <summary>
            /// Horizontal start in dots, before SetPrintPosition adds the margin; used when the
            /// text is not soft-wrapped over several lines.
            /// </summary>
            internal ushort PrintPosition { get; set; }
            /// <summary>
            /// Start position used for the last wrapped line of a multi-line directive when
            /// wrapping is on.
            /// </summary>
            internal ushort WrapedTailPrintPosition { get; set; }

            #endregion

            #region Internal Properties

            /// <summary>
            /// Running end position in dots of every character from the directive start, ignoring
            /// wraps; for example three 13-dot characters give 13, 26, 39.
            /// </summary>
            internal List<ushort> CharacterEndPositions { get; } = new List<ushort>();
            /// <summary>
            /// Always holds at least one list, so Last() has a line to work on after construction
            /// or Clear. Each inner list is one wrapped line, with positions measured from that
            /// line's start.
            /// </summary>
            internal List<List<ushort>> CharacterEndPositionsWrapped { get; set; } = new List<List<ushort>>() { new List<ushort>() };
            internal List<Command> Commands { get; } = new List<Command>();

            #endregion

            /// <summary>
            /// Resets the directive after replay and when its justification is selected again.
            /// WrapedTailPrintPosition is not reset here; CalculatePrintPositions sets it again
            /// whenever the directive holds text.
            /// </summary>
            internal void Clear()
            {
                CharacterEndPositions.Clear();
                CharacterEndPositionsWrapped = new List<List<ushort>>() { new List<ushort>() };
                Commands.Clear();

                ContainsDoubleHeight = false;
                ContainsText = false;
                MaximumCharacterCount = null;
                PrintPosition = 0;
            }
        }

        /// <summary>
        /// Turns one print-mode flag on or off when replayed; flags it does not name keep their
        /// state.
        /// </summary>
        private class PrintModeCommand : Command
        {
            #region Internal Properties

            internal PrintMode PrintMode { get; set; }
            internal bool Value { get; set; }

            #endregion
        }

        private class ReverseCommand : Command
        {
            #region Internal Properties

            internal bool Value { get; set; }

            #endregion
        }

        private class TextCommand : Command
        {
            #region Internal Properties

            internal string Value { get; set; }

            #endregion
        }

        /// <summary>
        /// Sets the shared _wrap flag only when replayed, so it affects the text commands after it
        /// in replay order and stays set for later batches.
        /// </summary>
        private class WrapCommand : Command
        {
            #region Internal Properties

            internal bool Value { get; set; }

            #endregion
        }

        #endregion

        #region Private Enumerations

        /// <summary>
        /// SelectPrintMode sends these values unchanged as the mode byte, so each flag is the bit
        /// that the mode command uses for that attribute.
        /// </summary>
        [Flags]
        private enum PrintMode : byte
        {
            None = 0,
            Font2 = 0x1,            // Font : B
            Emphasized = 0x8,       // Emphasized : ON
            DoubleHeight = 0x10,    // Double-height : ON
            DoubleWidth = 0x20,     // Double-width : ON
            Underline = 0x80        // Underline : ON
        }

        #endregion

        #region Private Constants

        /// <summary>
        /// Text is measured in dots: Font1 cells are 13 dots and Font2 cells 10, doubled in
        /// double-width mode. GetCharacterDotWidth uses the literal values.
        /// </summary>
        private const byte DoubleWidthMultiplier = 2;
        private const byte Font1CharacterDotWidth = 13;
        private const byte Font2CharacterDotWidth = 10;
        /// <summary>
        /// The print area height is computed at twice the DotsPerInch figure.
        /// </summary>
        private const int HeightMultiplier = 2;
        private const byte LineSpacingDotHeight = 30;
        /// <summary>
        /// SendData writes at most this many bytes per serial write and waits
        /// SendDataMillisecondsTimeout milliseconds between writes.
        /// </summary>
        private const int SendBufferBytesCapacity = 2048;
        private const int SendDataMillisecondsTimeout = 100;
        /// <summary>
        /// Milliseconds. The read timeout bounds the single status byte read in
        /// UpdateStatusInternal. A write that times out raises TimeoutException, which SendData
        /// turns into PrinterException after closing the port.
        /// </summary>
        private const int SerialPortReadTimeout = 500;
        private const int SerialPortWriteTimeout = 1000;

        #endregion

        #region Private Fields

        private bool _bottom = false;
        /// <summary>
        /// Set once the vertical move has been sent for the current line and cleared after each
        /// line feed, so several justified texts on one line share one vertical move.
        /// </summary>
        private bool _isVerticalPrintPositionSet = false;
        /// <summary>
        /// True after a form feed until new text is queued; SendBuffer checks it so it does not add
        /// a second form feed.
        /// </summary>
        private bool _justDidFf = false;
        /// <summary>
        /// Set whenever a line did not fit and forced a form feed. SendBuffer logs a warning only
        /// when this is set and no form feed is added.
        /// </summary>
        private bool _logFF;
        private JustificationType _justification;
        private LabelOrientation _orientation;
        private SerialPort _port;
        /// <summary>
        /// Mirrors the mode byte most recently sent. Replay changes it through SetPrintMode, and
        /// CharacterDotWidth reads it for the public print methods.
        /// </summary>
        private PrintMode _printMode;
        private bool _reverse = false;
        /// <summary>
        /// Dots already used on the current label. Each form feed resets it to zero, and it is
        /// compared with PrintAreaDotHeight before every line feed.
        /// </summary>
        private int _verticalPrintPosition = 0;
        /// <summary>
        /// Changed only while a WrapCommand is replayed; read by the text printing closure in
        /// DequeueCommands.
        /// </summary>
        private bool _wrap = false;

        #endregion

        #region Public Properties

        /// <summary>
        /// The formatting properties are write-only: getters throw NotSupportedException, and
        /// setters only queue a command into the current justification's directive. Nothing is sent
        /// until a later print, line feed or flush replays the queue.
        /// </summary>
        public override bool Bold
        {
            get { throw new NotSupportedException(); }
            set { EnqueuePrintMode(PrintMode.Emphasized, value); }
        }
        /// <summary>
        /// Unlike the queued formatting setters, switching Bottom on enqueues a page setup and an
        /// absolute vertical move at once, provided BottomLineCount is not zero.
        /// </summary>
        public override bool Bottom
        {
            get { throw new NotSupportedException(); }
            set { SetBottom(value); }
        }
        /// <summary>
        /// Number of lines reserved at the bottom of the label; each time the bottom position is
        /// applied, this count is also reduced by one.
        /// </summary>
        public override byte BottomLineCount { get; set; }
        public override bool DoubleHeight
        {
            get { throw new NotSupportedException(); }
            set { EnqueuePrintMode(PrintMode.DoubleHeight, value); }
        }
        public override bool DoubleWidth
        {
            get { throw new NotSupportedException(); }
            set { EnqueuePrintMode(PrintMode.DoubleWidth, value); }
        }
        public override bool FontB
        {
            get { throw new NotSupportedException(); }
            set { EnqueuePrintMode(PrintMode.Font2, value); }
        }
        /// <summary>
        /// Label height in inches; PrintAreaDotHeight is derived from it.
        /// </summary>
        public override decimal Height { get; set; }
        /// <summary>
        /// When the justification changes, the newly selected justification's queue is cleared, so
        /// commands queued for it earlier and not yet replayed are dropped.
        /// </summary>
        public override JustificationType Justification
        {
            get { throw new NotSupportedException(); }
            set { SetJustification(value); }
        }
        /// <summary>
        /// Has no equality check: every assignment immediately enqueues page mode, print area and
        /// print direction bytes.
        /// </summary>
        public override LabelOrientation Orientation
        {
            get { throw new NotSupportedException(); }
            set { SetOrientation(value); }
        }
        public override bool Reverse
        {
            get { throw new NotSupportedException(); }
            set { EnqueueReverse(value); }
        }
        /// <summary>
        /// Margin in inches. PrintAreaDotMargin converts it to dots, and every horizontal position
        /// sent adds it.
        /// </summary>
        public override decimal Separation { get; set; }
        /// <summary>
        /// Label width in inches, converted to dots by PrintAreaDotWidth.
        /// </summary>
        public override decimal Width { get; set; }
        public override bool Wrap
        {
            get { throw new NotSupportedException(); }
            set { EnqueueWrap(value); }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// One directive per justification value. EnqueueCommand indexes this dictionary with
        /// _justification, so that field must hold one of these four keys.
        /// </summary>
        private readonly Dictionary<JustificationType, JustificationDirective> _justificationDirectives = new Dictionary<JustificationType, JustificationDirective>
        {
            { JustificationType.Center, new JustificationDirective() },
            { JustificationType.Left, new JustificationDirective() },
            { JustificationType.None, new JustificationDirective() },
            { JustificationType.Right, new JustificationDirective() }
        };

        /// <summary>
        /// Outgoing bytes collect here until SendBufferInternal swaps in a new stream and writes
        /// the old contents.
        /// </summary>
        private MemoryStream _memoryStream = new MemoryStream();
        /// <summary>
        /// Holds the last status byte and read time from UpdateStatusInternal. OpenInternal throws
        /// when, with a status check requested, this does not report online.
        /// </summary>
        private PrinterOfflineStatus Status { get; } = new PrinterOfflineStatus();

        #endregion

        #region Private Fields

        /// <summary>
        /// Inches are converted to dots at this resolution; a 2-inch Width gives 360 dots.
        /// </summary>
        private const decimal DotsPerInch = 180M;
        /// <summary>
        /// About 0.2569 inches (6.525 / 25.4), subtracted from Height before the print area height
        /// is computed.
        /// </summary>
        private const decimal MarginHeightInInches = MarginHeightInMillimeters / MillimetersPerInch;
        private const decimal MarginHeightInMillimeters = 6.525M;
        private const decimal MarginWidthInInches = MarginWidthInMillimeters / MillimetersPerInch;
        private const decimal MarginWidthInMillimeters = 6.2M;
        private const decimal MillimetersPerInch = 25.4M;

        // The primary concept behind T-1113 is that text can be justified independently in
        // the same printer buffer because control codes for justification affect only the
        // text that follows them. When soft-wrapping text, justification is not completely
        // independent because the line length is limited by the position of text within the
        // other justified directives, which is determined by value B first and A and C
        // second. The order of justification is B, A, then C.

        // As commands are enqueued, they are separated by justification directive.
        // Separating input this way helps determine in parallel the points on the page
        // that a character might end, coordinates on the page for text justification,
        // and availability of logical path for text to wrap, and to optimize the needed
        // number of printing commands.

        // When a print method is invoked on the directive, commands within it are
        // dequeued, and printing logic is executed.
        private static readonly JustificationType[] _justifications = new[]
        {
           JustificationType.None,
           JustificationType.Left,
           JustificationType.Center,
           JustificationType.Right
        };

        #endregion

        #region Construction

        /// <summary>
        /// Only passes the logger to the base class; no port exists until Initialize runs.
        /// </summary>
        public EpsonTmL90Printer(ILogger logger)
          : base(logger)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Closes the port if it is open, then refreshes status. Because the port is now closed,
        /// the refresh just resets the status byte to zero and restamps the time. Always returns
        /// true.
        /// </summary>
        public override bool Close()
        {
            CloseInternal(true);
            return true;
        }

        /// <summary>
        /// Queued text and the trailing form feed are written to the port first. The cut-position
        /// and cut commands are then only enqueued, and they go out with the next send, such as a
        /// later SendBuffer or status query.
        /// </summary>
        public override void Cut()
        {
            SendBuffer();
            PrepareCut();
            CutInternal();
        }

        /// <summary>
        /// Releases the byte buffer only; the serial port is closed through Close.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Builds the serial port but does not open it. Null settings leave any existing port
        /// untouched, and a port that is already open is closed first.
        /// </summary>
        public override void Initialize(PrinterServerSettings settings)
        {
            if (settings == null)
            {
                LogDiagnostic("L90 Logs : Initialize : return if settings == null");
                return;
            }

            if (IsInitialized())
            {
                Close();
            }

            // DTR and RTS are raised only for RequestToSend handshaking. ComPort 3 yields the name
            // COM3, and stop bits are always one.
            _port = new SerialPort
            {
                BaudRate = settings.BaudRate,
                DataBits = settings.DataBits,
                DtrEnable = settings.Handshake == Handshake.RequestToSend,
                Parity = settings.Parity,
                PortName = string.Format("COM{0}", settings.ComPort),
                ReadTimeout = SerialPortReadTimeout,
                RtsEnable = settings.Handshake == Handshake.RequestToSend,
                Handshake = settings.Handshake,
                StopBits = StopBits.One,
                WriteTimeout = SerialPortWriteTimeout
            };

            DiagnosticName = _port.PortName;
            LogDiagnostic("L90 Logs : Initialize : PortName : " + _port.PortName);
        }

        /// <summary>
        /// Reports whether the port is open, not merely created, so it is false between Initialize
        /// and the first successful open.
        /// </summary>
        public override bool IsInitialized()
        {
            return _port?.IsOpen ?? false;
        }

        /// <summary>
        /// Opens with a status check, so it throws PrinterException if opening fails or the printer
        /// does not report online. It does nothing when no port was created or the port is already
        /// open.
        /// </summary>
        public override void Open()
        {
            OpenInternal(true);
        }

        /// <summary>
        /// The start is half the print width minus half the text width. With 360 dots and four
        /// 13-dot characters it is 180 - 2 * 13 = 154, before the margin is added. PrintLine trims
        /// the text to the width before calling this, so the result is not negative.
        /// </summary>
        public override void PrintCenteredLine(string line)
        {
            PrintLine(line, i => (ushort)((PrintAreaDotWidth / 2) - ((decimal)i.Length / 2 * CharacterDotWidth)));
        }

        /// <summary>
        /// Builds one right-aligned line whose left part is the center text. Characters come off
        /// the longer string until right plus half of center fits in half the width, then spaces go
        /// in front of right. With 360 dots, 13-dot characters, center "AB" and right "X", eleven
        /// spaces are added: at length 12, (12 + 1 + 1) * 13 = 182 exceeds 180.
        /// </summary>
        public override void PrintCenterRight(string center, string right)
        {
            if (string.IsNullOrEmpty(center))
            {
                LogDiagnostic("L90 Logs : PrintCenterRight : print right if center is null");
                PrintRight(right);
                return;
            }
            else if (string.IsNullOrEmpty(right))
            {
                LogDiagnostic("L90 Logs : PrintCenterRight : print center if right is null");
                PrintCenteredLine(center);
                return;
            }

            // Queued commands are replayed before measuring, because replay can change the print
            // mode that CharacterDotWidth reads.
            DequeueCommands();
            TrimStrings(ref right, ref center, (i, j) => ((decimal)i.Length + ((decimal)j.Length / 2)) * CharacterDotWidth > (PrintAreaDotWidth / 2));
            PadString(ref right, true, i => ((decimal)i.Length + ((decimal)center.Length / 2) + 1) * CharacterDotWidth <= (PrintAreaDotWidth / 2));
            PrintRight(center + right);
        }

        /// <summary>
        /// Mirror of PrintCenterRight: spaces are appended to left until the center text starts
        /// near the middle, and the combined text is printed from the margin.
        /// </summary>
        public override void PrintLeftCenter(string left, string center)
        {
            if (string.IsNullOrEmpty(left))
            {
                LogDiagnostic("L90 Logs : PrintLeftCenter : Print center if left is null");
                PrintCenteredLine(center);
                return;
            }
            else if (string.IsNullOrEmpty(center))
            {
                LogDiagnostic("L90 Logs : PrintLeftCenter : Print left if center is null");
                PrintLine(left);
                return;
            }

            DequeueCommands();
            TrimStrings(ref left, ref center, (i, j) => ((decimal)i.Length + ((decimal)j.Length / 2)) * CharacterDotWidth > (PrintAreaDotWidth / 2));
            PadString(ref left, false, i => ((decimal)i.Length + ((decimal)center.Length / 2) + 1) * CharacterDotWidth <= (PrintAreaDotWidth / 2));
            PrintLine(left + center);
        }

        /// <summary>
        /// When any part is empty, this falls back to the matching two-part method. Otherwise left
        /// and right are each trimmed against half of center, and the gap is filled with spaces.
        /// </summary>
        public override void PrintLeftCenterRight(string left, string center, string right)
        {
            if (string.IsNullOrEmpty(left))
            {
                LogDiagnostic("L90 Logs : PrintLeftCenterRight : Print CenterRight if left is null");
                PrintCenterRight(center, right);
                return;
            }
            if (string.IsNullOrEmpty(center))
            {
                LogDiagnostic("L90 Logs : PrintLeftCenterRight : Print LeftRight if center is null");
                PrintLeftRight(left, right);
                return;
            }
            if (string.IsNullOrEmpty(right))
            {
                LogDiagnostic("L90 Logs : PrintLeftCenterRight : Print LeftCenter if right is null");
                PrintLeftCenter(left, center);
                return;
            }

            DequeueCommands();
            TrimStrings(ref left, ref center, (i, j) => ((decimal)i.Length + ((decimal)j.Length / 2)) * CharacterDotWidth > (PrintAreaDotWidth / 2));
            TrimStrings(ref right, ref center, (i, j) => ((decimal)i.Length + ((decimal)j.Length / 2)) * CharacterDotWidth > (PrintAreaDotWidth / 2));

            // Each pass adds one space: to left while left plus half of center still fits in half
            // the width, otherwise in front of right. The loop ends when one more character would
            // pass PrintAreaDotWidth, so the line fills the width to within one character cell.
            while (((left.Length + center.Length + right.Length + 1) * CharacterDotWidth) <= PrintAreaDotWidth)
            {
                if (((decimal)left.Length + ((decimal)center.Length / 2) + 1) * CharacterDotWidth <= (PrintAreaDotWidth / 2))
                {
                    left += " ";
                    continue;
                }
                right = " " + right;
            }

            PrintLine(left + center + right);
        }

        /// <summary>
        /// The trim lambda reads the captured left and right instead of its own arguments. Both
        /// strings are passed by reference, so the check still sees each trimmed value.
        /// </summary>
        public override void PrintLeftRight(string left, string right)
        {
            if (string.IsNullOrEmpty(left))
            {
                LogDiagnostic("L90 Logs : PrintLeftRight : Print right if left is null");
                PrintRight(right);
                return;
            }
            if (string.IsNullOrEmpty(right))
            {
                LogDiagnostic("L90 Logs : PrintLeftRight : Print left if right is null");
                PrintLine(left);
                return;
            }

            DequeueCommands();
            TrimStrings(ref left, ref right, (i, j) => (left.Length + right.Length) * CharacterDotWidth > PrintAreaDotWidth);
            // Spaces are appended to left until the line fills the width. With 360 dots and 13-dot
            // characters the line grows to 27 characters: 27 * 13 = 351 fits, and 28 would reach
            // 364.
            PadString(ref left, false, i => (i.Length + right.Length + 1) * CharacterDotWidth <= PrintAreaDotWidth);
            PrintLine(left + right);
        }

        /// <summary>
        /// Prints from the margin with offset 0; an empty line only produces a line feed.
        /// </summary>
        public override void PrintLine(string line)
        {
            PrintLine(line, i => 0);
        }

        /// <summary>
        /// Passes false so that, when no commands are queued, a vertical move is sent before the
        /// line feed.
        /// </summary>
        public override void PrintLineFeed()
        {
            PrintLineFeedInternal(false);
        }

        /// <summary>
        /// The offset uses the length of right as passed in and the current character width; for
        /// 360 dots and five 13-dot characters it is 360 - 65 = 295.
        /// </summary>
        public override void PrintRight(string right)
        {
            PrintLine(right, i => (ushort)(PrintAreaDotWidth - (right.Length * CharacterDotWidth)));
        }

        /// <summary>
        /// Only queues the text under the current justification; it is placed and sent when a later
        /// print, line feed or flush replays the queue.
        /// </summary>
        public override void PrintText(string text)
        {
            EnqueueText(text);
        }

        /// <summary>
        /// Replays the queued commands. It then ends the label with a form feed, unless one was
        /// just issued and no text has been queued since, and finally writes and empties the byte
        /// buffer.
        /// </summary>
        public override void SendBuffer()
        {
            DequeueCommands();

            if (!_justDidFf)
            {
                EnqueueFf();
            }
            else
            {
                if (_logFF)
                    LogWarning("L90 Logs : SendBuffer : Content Doesn't fit, so won't cut");
            }

            SendBufferInternal();
        }

        /// <summary>
        /// Tries to reopen a closed port without its own status check and catches a
        /// PrinterException from that attempt. It then queries status, which also writes any bytes
        /// still in the buffer.
        /// </summary>
        public override void UpdateStatus()
        {
            if (!IsInitialized())
            {
                try
                {
                    LogDiagnostic("L90 Logs : UpdateStatus : try");
                    OpenInternal(false);
                }
                catch (PrinterException)
                {
                    LogDiagnostic("L90 Logs : UpdateStatus : catch");
                    CloseInternal(false);
                }
            }

            UpdateStatusInternal();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Width of one character in the current mode: 13 for Font1, 10 for Font2, and 26 for Font1
        /// in double width.
        /// </summary>
        private byte CharacterDotWidth => GetCharacterDotWidth(_printMode);

        /// <summary>
        /// True only at the top of a label, that is, after construction or a form feed.
        /// </summary>
        private bool IsFirstLine => _verticalPrintPosition == 0;

        /// <summary>
        /// Height in dots with the margin removed, at twice DotsPerInch. A 2-inch label gives (2 -
        /// 0.2569) * 360, truncated to 627; results above 65535 are clamped.
        /// </summary>
        public ushort PrintAreaDotHeight => (ushort)Math.Min(ushort.MaxValue, (Height - MarginHeightInInches) * DotsPerInch * HeightMultiplier);
        public ushort PrintAreaDotWidth => (ushort)Math.Min(ushort.MaxValue, Width * DotsPerInch);
        /// <summary>
        /// A Separation of 0.1 inch gives 18 dots.
        /// </summary>
        public ushort PrintAreaDotMargin => (ushort)Math.Min(ushort.MaxValue, Separation * DotsPerInch);

        #endregion

        #region Private Methods

        /// <summary>
        /// Simulates the queued print-mode changes without sending anything. It starts from
        /// _printMode and carries the simulated mode from one justification to the next, in the
        /// order replay will use, so each character is measured in the mode it will print in. Each
        /// character gets a cumulative end position and a position within its wrapped line, and a
        /// new wrapped line starts when the wrap limit is passed.
        /// </summary>
        private void CalculateCharacterEndPositions()
        {
            PrintMode printMode = _printMode;
            foreach (JustificationType justification in _justifications)
            {
                LogDiagnostic("L90 Logs : CalculateCharacterEndPositions : justification = " + justification.ToString());

                JustificationDirective directive = _justificationDirectives[justification];
                int lastNewlineEndLocation = 0; // this is how far to the right we need to pop to get the character end position of the last rendered return
                int wrapLeft = 0;
                int wrapTail = 0;

                foreach (Command command in directive.Commands)
                {
                    if (command is PrintModeCommand printModeCommand)
                    {
                        LogDiagnostic("L90 Logs : CalculateCharacterEndPositions : command : printModeCommand = " + printModeCommand.Value.ToString());

                        // XOR is true only when the flag's current state differs from the
                        // requested one, so only real changes flip the bit.
                        if (printMode.HasFlag(printModeCommand.PrintMode) ^ printModeCommand.Value)
                        {
                            if (printMode.HasFlag(printModeCommand.PrintMode))
                            {
                                printMode &= ~printModeCommand.PrintMode;
                            }
                            else
                            {
                                printMode |= printModeCommand.PrintMode;
                            }
                        }

                        if (printMode.HasFlag(PrintMode.DoubleHeight))
                        {
                            directive.ContainsDoubleHeight = true;
                        }
                    }
                    else if (command is TextCommand textCommand)
                    {
                        LogDiagnostic("L90 Logs : CalculateCharacterEndPositions : command : textCommand = " + textCommand.Value);

                        directive.ContainsText = true;

                        // Null text adds no positions, but the directive is still marked as
                        // containing text.
                        for (int i = 0; i < (textCommand.Value?.Length ?? 0); i++)
                        {
                            ushort prevEndPosition = directive.CharacterEndPositions.LastOrDefault(); // this is the end position from the previous character
                            ushort sendEndPosition = (ushort)(prevEndPosition + GetCharacterDotWidth(printMode)); // we add the character width to get the current character position

                            // Compares the whole command text, so only a command that is exactly
                            // one newline resets the line start; later characters are then
                            // measured from this character's start.
                            if (textCommand.Value == "\n")
                            {
                                lastNewlineEndLocation = prevEndPosition;
                            }

                            // The wrap limit is the width less the margin, less 26 times (Width -
                            // 1). With Width 2 inches and 18 margin dots the limit is 342 - 26 =
                            // 316, so 13-dot text wraps on its 25th character, whose end of 325
                            // exceeds 316.
                            if ((sendEndPosition - lastNewlineEndLocation) > ((PrintAreaDotWidth - PrintAreaDotMargin) - (Font1CharacterDotWidth * DoubleWidthMultiplier) * (Width - 1)))
                            {
                                List<ushort> wrapEndPositions = new List<ushort>();
                                // A ", " seen earlier on this line marks a break point: when a
                                // later character overflows, the characters after the break move
                                // to the new line, shifted left by wrapTail. For commands "AB", ",
                                // ", "CD" in 13-dot text the ends are 13, 26, 39, 52, 65, 78;
                                // wrapLeft is 3 and wrapTail 52, so C and D move with positions 13
                                // and 26.
                                if (wrapLeft > 0)
                                {
                                    // Take the list that we are wrapping on
                                    List<ushort> list = directive.CharacterEndPositionsWrapped.Last();

                                    // Find the list of values we wrapped (list.Count passed is the end, so we subract 1)
                                    wrapEndPositions = list.Skip(wrapLeft + 1).Take(list.Count - wrapLeft - 1).ToList();

                                    // Remove the end range from the source of the wrap
                                    list.RemoveRange(wrapLeft + 1, list.Count - wrapLeft - 1);

                                    // Adjust the end location for the ones that we moved
                                    for (int wrapEndIndex = 0; wrapEndIndex < wrapEndPositions.Count; wrapEndIndex++)
                                    {
                                        wrapEndPositions[wrapEndIndex] -= (ushort)wrapTail;
                                    }

                                    // Set the previous end positions
                                    lastNewlineEndLocation = wrapTail;
                                }
                                else
                                {
                                    lastNewlineEndLocation = prevEndPosition;
                                }

                                directive.CharacterEndPositionsWrapped.Add(new List<ushort>(wrapEndPositions));
                                wrapLeft = 0;
                            }
                            else if (textCommand.Value == ", ")
                            {
                                // previous line length is the length of the last list of character end positions
                                wrapLeft = directive.CharacterEndPositionsWrapped.Last().Count;

                                // Wrap tail is the sendEndPosition
                                wrapTail = sendEndPosition;
                            }

                            // Both lists receive every character, including the one that caused a
                            // wrap.
                            directive.CharacterEndPositions.Add(sendEndPosition);
                            directive.CharacterEndPositionsWrapped.Last().Add((ushort)(sendEndPosition - lastNewlineEndLocation));
                        }
                    }
                    else
                    {
                        LogDiagnostic("L90 Logs : CalculateCharacterEndPositions : command : other");
                    }
                }
            }
        }

        /// <summary>
        /// Used when only one of Left, Center and Right has text. The cap is the index of the first
        /// character that ends past the width, which equals the number of characters that fit. With
        /// 360 dots and 13-dot text the 28th character ends at 364, so the cap is 27; if every
        /// character fits, the cap stays null.
        /// </summary>
        private void CalculateMaximumCharacterCount(JustificationDirective directive)
        {
            List<ushort> endPositions = directive.CharacterEndPositions;
            for (byte index = 0; index < endPositions.Count; index++)
            {
                if (endPositions[index] > PrintAreaDotWidth)
                {
                    directive.MaximumCharacterCount = index;

                    LogDiagnostic("L90 Logs : CalculateMaximumCharacterCount : index = " + index.ToString());

                    break;
                }
            }
        }

        /// <summary>
        /// Picks which pairs to limit from the set of Left, Center and Right directives that hold
        /// text; the None directive is never limited. With center text, a side's end plus half of
        /// the center's end must fit in half the width. With only left and right, their two ends
        /// together must fit the full width.
        /// </summary>
        private void CalculateMaximumCharacterCounts()
        {
            JustificationDirective centerDirective = _justificationDirectives[JustificationType.Center];
            JustificationDirective leftDirective = _justificationDirectives[JustificationType.Left];
            JustificationDirective rightDirective = _justificationDirectives[JustificationType.Right];

            int halfPrintArea = PrintAreaDotWidth / 2;
            if (leftDirective.ContainsText && centerDirective.ContainsText && rightDirective.ContainsText)
            {
                CalculateMaximumCharacterCounts(leftDirective, centerDirective, (i, j) => (i + (j / 2)) <= halfPrintArea);
                CalculateMaximumCharacterCounts(rightDirective, centerDirective, (i, j) => (i + (j / 2)) <= halfPrintArea);
            }
            else if (leftDirective.ContainsText && centerDirective.ContainsText)
            {
                CalculateMaximumCharacterCounts(leftDirective, centerDirective, (i, j) => (i + (j / 2)) <= halfPrintArea);
            }
            else if (leftDirective.ContainsText && rightDirective.ContainsText)
            {
                CalculateMaximumCharacterCounts(leftDirective, rightDirective, (i, j) => (i + j) <= PrintAreaDotWidth);
            }
            else if (centerDirective.ContainsText && rightDirective.ContainsText)
            {
                CalculateMaximumCharacterCounts(rightDirective, centerDirective, (i, j) => (i + (j / 2)) <= halfPrintArea);
            }
            else if (leftDirective.ContainsText)
            {
                CalculateMaximumCharacterCount(leftDirective);
            }
            else if (centerDirective.ContainsText)
            {
                CalculateMaximumCharacterCount(centerDirective);
            }
            else if (rightDirective.ContainsText)
            {
                CalculateMaximumCharacterCount(rightDirective);
            }
        }

        /// <summary>
        /// Walks both end-position lists together, holding the shorter list at its last entry, and
        /// stops at the first pair the predicate rejects. Only A is capped, and only when A's index
        /// has reached B's, so the longer or equal side gives up characters. The cap is that index,
        /// so the characters before it are kept.
        /// </summary>
        private void CalculateMaximumCharacterCounts(JustificationDirective valueA, JustificationDirective valueB, Func<ushort, ushort, bool> areEndPositionsWithinPrintArea)
        {
            List<ushort> charEndPositionsA = valueA.CharacterEndPositions;
            List<ushort> charEndPositionsB = valueB.CharacterEndPositions;

            int count = Math.Max(charEndPositionsA.Count, charEndPositionsB.Count);

            LogDiagnostic("L90 Logs : CalculateMaximumCharacterCounts2 : count = " + count.ToString());

            for (byte index = 0; index < count; index++)
            {
                byte valueAIndex = (byte)Math.Min(index, charEndPositionsA.Count - 1);
                byte valueBIndex = (byte)Math.Min(index, charEndPositionsB.Count - 1);

                if (!areEndPositionsWithinPrintArea(charEndPositionsA[valueAIndex], charEndPositionsB[valueBIndex]))
                {
                    if (valueAIndex >= valueBIndex)
                    {
                        valueA.MaximumCharacterCount = valueAIndex;
                    }

                    LogDiagnostic("L90 Logs : CalculateMaximumCharacterCounts2 : valueAIndex = " + valueAIndex.ToString());

                    break;
                }
            }
        }

        /// <summary>
        /// Returns 30 dots, doubled for double height and doubled again for any orientation other
        /// than Vertical. Callers here pass no argument, so horizontal labels get 120 and vertical
        /// ones 60.
        /// </summary>
        private byte CalculateLineSpacing(bool isDoubleHeight = true)
        {
            byte height = 30;
            if (isDoubleHeight) height *= 2;
            if (_orientation != LabelOrientation.Vertical) height *= 2;

            LogDiagnostic("L90 Logs : CalculateLineSpacing : isDoubleHeight = " + isDoubleHeight.ToString());

            return height;
        }

        /// <summary>
        /// Left text starts at 0. Center starts at half the width inside both margins, less half
        /// its capped text width and less the left text's capped end. With 360 dots, 18 margin
        /// dots, no left text and 104 dots of center text, that is 162 - 52 = 110. Right's start is
        /// the full width minus its own width, the center start and width, the left end and both
        /// margins.
        /// </summary>
        private void CalculatePrintPositions()
        {
            JustificationDirective leftDirective = _justificationDirectives[JustificationType.Left];
            int leftEndPositionIndex = leftDirective.CharacterEndPositions.Count - 1;
            // A cap of N selects the end position of the Nth character. With no cap the last
            // character's end is used, and with no characters the index -1 gives 0.
            int leftCharacterCount = (int?)leftDirective.MaximumCharacterCount - 1 ?? leftEndPositionIndex;
            int leftEndCharacterPosition = leftCharacterCount < 0 ? 0 : leftDirective.CharacterEndPositions[leftCharacterCount];
            int margin = leftEndCharacterPosition;

            if (leftDirective.ContainsText)
            {
                leftDirective.PrintPosition = 0;
                leftDirective.WrapedTailPrintPosition = 0;
            }

            JustificationDirective centerDirective = _justificationDirectives[JustificationType.Center];
            int centerEndPositionIndex = centerDirective.CharacterEndPositions.Count - 1;
            int centerCharacterCount = (int?)centerDirective.MaximumCharacterCount - 1 ?? centerEndPositionIndex;
            int centerEndCharacterPosition = centerCharacterCount < 0 ? 0 : centerDirective.CharacterEndPositions[centerCharacterCount];

            if (centerDirective.ContainsText)
            {
                centerDirective.PrintPosition = (ushort)(((PrintAreaDotWidth - (PrintAreaDotMargin * 2)) / 2) - (centerEndCharacterPosition / 2) - margin);
                // The last wrapped line is centered on its own length.
                centerDirective.WrapedTailPrintPosition = (ushort)(((PrintAreaDotWidth - (PrintAreaDotMargin * 2)) / 2) - (centerDirective.CharacterEndPositionsWrapped.Last().Last() / 2));
            }

            JustificationDirective rightDirective = _justificationDirectives[JustificationType.Right];
            int rightEndPositionIndex = rightDirective.CharacterEndPositions.Count - 1;
            int rightCharacterCount = (int?)rightDirective.MaximumCharacterCount - 1 ?? rightEndPositionIndex;
            int rightEndCharacterPosition = rightCharacterCount < 0 ? 0 : rightDirective.CharacterEndPositions[rightCharacterCount];

            if (rightDirective.ContainsText)
            {
                rightDirective.PrintPosition = (ushort)(PrintAreaDotWidth - rightEndCharacterPosition - centerDirective.PrintPosition - centerEndCharacterPosition - margin - (PrintAreaDotMargin * 2));
                // The last wrapped line is aligned against the right margin by its own length;
                // LastOrDefault gives 0 for an empty line.
                rightDirective.WrapedTailPrintPosition = (ushort)(PrintAreaDotWidth - rightDirective.CharacterEndPositionsWrapped.Last().LastOrDefault() - (PrintAreaDotMargin * 2));
            }
        }

        /// <summary>
        /// Gives the vertical offset in dots that is sent before a line. At the top of a label it
        /// is 0, or one step of 30 dots (60 when not Vertical) for double height. On later lines it
        /// is 0 for double height and otherwise minus one step. The last case is written as 65536 -
        /// step, which the short cast turns into -60 for a horizontal label.
        /// </summary>
        private short CalculateVerticalPositionForNewLine(bool isDoubleHeight)
        {
            short position = 30;
            if (_orientation != LabelOrientation.Vertical)
            {
                position *= 2;
            }

            LogDiagnostic("L90 Logs : CalculateVerticalPositionForNewLine : isDoubleHeight = " + isDoubleHeight.ToString());

            if (IsFirstLine)
            {
                if (isDoubleHeight)
                    return position;


                return 0;
            }

            if (isDoubleHeight)
                return 0;


            return (short)(ushort.MaxValue - position + 1);
        }

        /// <summary>
        /// Does nothing when the port is missing or closed. With updateStatus, the stored status is
        /// reset to zero and restamped; failure paths pass false and keep the last status.
        /// </summary>
        private void CloseInternal(bool updateStatus)
        {
            if (!(_port?.IsOpen ?? false))
            {
                LogDiagnostic("L90 Logs : CloseInternal : return if !(_port?.IsOpen ?? false)");
                return;
            }

            _port.Close();

            if (!updateStatus)
            {
                LogDiagnostic("L90 Logs : CloseInternal : return if updateStatus is false");
                return;
            }

            UpdateStatusInternal();
        }

        /// <summary>
        /// Queues the cut command with mode 0; it is not sent until the buffer is next flushed.
        /// </summary>
        private void CutInternal()
        {
            byte m = 0x00; // select cut mode
            EnqueueData(0x1d, 0x56, m);
        }

        /// <summary>
        /// Sent at the start of every DequeueCommands call, even when nothing is queued. The
        /// parameter length 4 is split into a low byte of 4 and a high byte of 0.
        /// </summary>
        private void SetDPI()
        {
            byte p = 4;
            byte dpiLow = GetLowByte(p);
            byte dpiHigh = GetHighByte(p);
            EnqueueData(0x1d, 0x28, 0x4c, dpiLow, dpiHigh, 0x30, 0x31, 0x32, 0x32); // GS + '(' + 'L' <pL> <pH> <m> <fn> <p1> <p2>
        }

        /// <summary>
        /// Replays every queued command as printer bytes. The measuring passes must run in this
        /// order (attributes, end positions, caps, start positions), because each pass uses the
        /// results of the one before. Directives replay in None, Left, Center, Right order, and
        /// each is cleared afterward, so queued commands are emitted at most once.
        /// </summary>
        private void DequeueCommands()
        {
            // get the label ready at the beginning of each transaction

            SetDPI();

            if (!_justificationDirectives.Values.Any(i => i.Commands.Count > 0))
            {
                LogDiagnostic("L90 Logs : DequeueCommands : return if no commands");
                return;
            }

            UpdateJustificationAttribues();
            CalculateCharacterEndPositions();
            CalculateMaximumCharacterCounts();
            CalculatePrintPositions();

            // If any directive has double height, the whole line uses double-height vertical
            // positioning.
            bool isDoubleHeight = _justificationDirectives.Values.Any(i => i.ContainsDoubleHeight);

            // Line spacing is sent on every replay, but the vertical move is sent only once per
            // line until the next line feed.
            SetLineSpacing();
            SetVerticalPrintPosition(isDoubleHeight);

            foreach (JustificationType justification in _justifications)
            {
                JustificationDirective directive = _justificationDirectives[justification];
                int currentCharacterIndex = 0;
                int currentLineIndex = 0;
                bool isPrintPositionSet = false;
                // More than one wrapped line means the text is soft-wrapped, which changes where
                // each line starts.
                bool directiveContainsLongText = directive.CharacterEndPositionsWrapped.Count > 1;
                bool printingOnLastLine = false;

                LogDiagnostic("L90 Logs : DequeueCommands : justification = " + justification.ToString());

                foreach (Command command in directive.Commands)
                {
                    if (command is PrintModeCommand printModeCommand)
                    {
                        LogDiagnostic("L90 Logs : DequeueCommands : command : printModeCommand = " + printModeCommand.Value.ToString());

                        SetPrintMode(printModeCommand.PrintMode, printModeCommand.Value);
                    }
                    else if (command is ReverseCommand reverseCommand)
                    {
                        LogDiagnostic("L90 Logs : DequeueCommands : command : reverseCommand = " + reverseCommand.Value.ToString());
                        SetReverse(reverseCommand.Value);
                    }
                    else if (command is TextCommand textCommand)
                    {
                        LogDiagnostic("L90 Logs : DequeueCommands : command : textCommand = " + textCommand.Value);

                        // Declared first and assigned afterward so that the lambda can call itself
                        // for the part carried to the next line.
                        Action<string> printLine = null;
                        printLine = (string textToPrint) =>
                        {
                            LogDiagnostic("L90 Logs : DequeueCommands : textToPrint = " + textToPrint);

                            if (string.IsNullOrEmpty(textToPrint))
                            {
                                LogDiagnostic("L90 Logs : DequeueCommands : return if no textToPrint");
                                return;
                            }

                            // The wrapped line the text is measured against; its count is how many
                            // characters fit on that line.
                            List<ushort> characterEndPositions = directive.CharacterEndPositionsWrapped[currentLineIndex];

                            if (!_wrap && currentLineIndex > 0 && currentCharacterIndex > characterEndPositions.Count())
                            {
                                // we are in no-wrap mode and this word is too long to fit on one line - it is on a second or later line and characters were already
                                // rendered and there are more characters that need to be rendered than were rendered on the first line
                                // If wrapping is disabled then overflowed words will just be cut off (aka not printed)
                                LogDiagnostic("L90 Logs : DequeueCommands : return if wrapping is disabled then overflowed words will just be cut off (aka not printed)");
                                return;
                            }

                            string printNow;
                            string thenPrintThis = null;
                            bool lastIndexOfWrapListHit = false;

                            if (currentLineIndex == (directive.CharacterEndPositionsWrapped.Count - 1))
                            {
                                printingOnLastLine = true;
                            }

                            // A word longer than the whole line keeps only its first Count - 1
                            // characters, which the recursive call prints; the rest of the word is
                            // not printed.
                            if (textToPrint.Length > characterEndPositions.Count)
                            {
                                // The word is longer that can be printed on a single line, so we need to chunk it up.
                                string chunk = textToPrint.Substring(0, characterEndPositions.Count - 1);
                                LogDiagnostic("L90 Logs : DequeueCommands : line limit reached so truncating the word from " + textToPrint + " to " + chunk);
                                printNow = "";
                                thenPrintThis = chunk;
                            }
                            else if ((currentCharacterIndex + textToPrint.Length) > characterEndPositions.Count)
                            {
                                // Nothing prints here. A line feed follows, and the recursive call
                                // prints the whole word from the start of the next line.
                                printNow = "";

                                // Wrap to the next line
                                thenPrintThis = textToPrint;

                                currentCharacterIndex = 0;

                                // set a flag so that we don't set the print position for this line, because we don't know where
                                // this word ends, once the following word is printed, then we know how long this word is
                                lastIndexOfWrapListHit = true;
                                if (_wrap)
                                {
                                    currentLineIndex++;
                                }
                            }
                            else
                            {
                                printNow = textToPrint;
                                currentCharacterIndex += textToPrint.Length;
                            }

                            // Marks text that ends exactly at the end of the last wrapped line,
                            // which is where the tail start position applies.
                            bool thisWillPrintOnLastLine = (printingOnLastLine) && ((currentCharacterIndex == characterEndPositions.Count));

                            // -- don't set the print position if it was already set and wrapping is disabled, because
                            // to the render commands will just keep appending on the same line until the printable area
                            // is full and then they get cut off

                            if (!isPrintPositionSet || (_wrap && directiveContainsLongText && thisWillPrintOnLastLine))
                            {
                                // Wrapped text starts at 0 except for the tail, while unwrapped
                                // text uses the directive's computed PrintPosition. Setting the
                                // position also restarts the wrapped-line count at 0.
                                ushort justificationPrintPosition = _wrap && directiveContainsLongText
                                 ? thisWillPrintOnLastLine ? directive.WrapedTailPrintPosition : (ushort)0
                                 : directive.PrintPosition;

                                SetPrintPosition(justificationPrintPosition);
                                isPrintPositionSet = true;
                                currentLineIndex = 0;
                            }

                            LogDiagnostic("L90 Logs : DequeueCommands : printNow = " + printNow);

                            PrintTextInternal(printNow);

                            // A newline command sets the print position back to the margin.
                            if (textToPrint == "\n")
                            {
                                SetPrintPosition();
                            }

                            // Ends the current line: a line feed is sent (or a form feed if the
                            // label is full), spacing and the vertical move are sent again, and
                            // the position returns to the margin.
                            if (lastIndexOfWrapListHit)
                            {
                                EnqueueLf(isDoubleHeight);
                                SetLineSpacing();
                                SetVerticalPositionForNewLine(isDoubleHeight);
                                SetPrintPosition();
                            }

                            // Print the chunk that does not fit on this line on another line
                            if (!string.IsNullOrEmpty(thenPrintThis))
                            {
                                LogDiagnostic("L90 Logs : DequeueCommands : thenPrintThis = " + thenPrintThis);
                                printLine(thenPrintThis);
                            }
                        };
                        printLine(textCommand.Value);
                    }
                    else if (command is WrapCommand wrapCommand)
                    {
                        _wrap = wrapCommand.Value;
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }
                }
                directive.Clear();
            }
        }

        /// <summary>
        /// Only the byte buffer is released, and only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _memoryStream.Dispose();
                _memoryStream = null;
            }
        }

        /// <summary>
        /// Null commands are ignored. Other commands join the directive for the justification
        /// selected at the time of the call.
        /// </summary>
        private void EnqueueCommand(Command command)
        {
            if (command == null)
            {
                LogDiagnostic("L90 Logs : EnqueueCommand : return if command == null");
                return;
            }

            _justificationDirectives[_justification].Commands.Add(command);
        }

        /// <summary>
        /// Appends raw bytes to the outgoing buffer and logs them as hex; null or empty input adds
        /// nothing.
        /// </summary>
        private void EnqueueData(params byte[] bytes)
        {
            if (bytes.IsNullOrEmpty())
            {
                LogDiagnostic("L90 Logs : EnqueueData : return if bytes is null");
                return;
            }

            _memoryStream.Write(bytes, 0, bytes.Length);

            LogDiagnostic("L90 Logs : EnqueueData : Bytes data = " + BitConverter.ToString(bytes));
        }

        /// <summary>
        /// Converts text with ASCII encoding, so any character outside ASCII is written as '?'.
        /// </summary>
        private void EnqueueData(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                LogDiagnostic("L90 Logs : EnqueueData2 : return if data is null");
                return;
            }

            byte[] bytes = Encoding.ASCII.GetBytes(data);
            EnqueueData(bytes);

            LogDiagnostic("L90 Logs : EnqueueData2 : data = " + data);
        }

        /// <summary>
        /// Besides queuing the form feed, it resets the used height and sets _justDidFf, so
        /// SendBuffer will not add another form feed.
        /// </summary>
        private void EnqueueFf()
        {
            // print and feed to tear point

            EnqueueData(0x0c); // form feed
            _verticalPrintPosition = 0;
            _justDidFf = true;
        }

        /// <summary>
        /// When the line would not fit, the form feed from FfIfItDoesntFit replaces the line feed
        /// and no height is added. Otherwise, a later normal line on a horizontal label adds 120 -
        /// 60 = 60 dots.
        /// </summary>
        private void EnqueueLf(bool isDoubleHeight)
        {
            int lineHeight = LineHeightWeAboutToPrintInPixes(isDoubleHeight);
            if (FfIfItDoesntFit(lineHeight))
            {
                LogDiagnostic("L90 Logs : EnqueueLf : return if FfIfItDoesntFit : lineHeight = " + lineHeight.ToString());
                return;
            }

            EnqueueData(0x0a);
            _verticalPrintPosition += lineHeight;
        }

        private void EnqueuePrintMode(PrintMode printMode, bool value)
        {
            PrintModeCommand command = new PrintModeCommand
            {
                PrintMode = printMode,
                Value = value
            };

            EnqueueCommand(command);
        }

        private void EnqueueReverse(bool value)
        {
            ReverseCommand command = new ReverseCommand
            {
                Value = value
            };

            EnqueueCommand(command);
        }

        /// <summary>
        /// Clearing _justDidFf means the next SendBuffer ends with a form feed again.
        /// </summary>
        private void EnqueueText(string value)
        {
            TextCommand command = new TextCommand
            {
                Value = value
            };

            EnqueueCommand(command);
            _justDidFf = false;
        }

        private void EnqueueWrap(bool value)
        {
            WrapCommand command = new WrapCommand
            {
                Value = value
            };

            EnqueueCommand(command);
        }

        /// <summary>
        /// With PrintAreaDotHeight 627 and 540 dots already used, a 120-dot line would need 660
        /// dots and forces a form feed; the used height then restarts at zero.
        /// </summary>
        private bool FfIfItDoesntFit(int lineHeight)
        {
            // If this line doesn't fit in the remaining physical label space,
            // end the physical label and restore the page setup for the next one.
            bool doesntFit = (lineHeight + _verticalPrintPosition) > PrintAreaDotHeight; ;

            if (doesntFit)
            {
                _logFF = true;

                EnqueueFf();

                SetOrientation(_orientation);
            }

            LogDiagnostic("L90 Logs : FfIfItDoesntFit : doesntFit = " + doesntFit.ToString());

            return doesntFit;
        }

        /// <summary>
        /// Takes the mode as a parameter so that CalculateCharacterEndPositions can measure with a
        /// simulated mode.
        /// </summary>
        private byte GetCharacterDotWidth(PrintMode printMode)
        {
            byte width = printMode.HasFlag(PrintMode.Font2) ? (byte)10 : (byte)13;
            if (printMode.HasFlag(PrintMode.DoubleWidth)) width *= 2;

            LogDiagnostic("L90 Logs : GetCharacterDotWidth : Width = " + width.ToString());

            return width;
        }

        /// <summary>
        /// Splits a 16-bit value into two parameter bytes, which the commands here send low byte
        /// first; 360 gives a high byte of 1 and a low byte of 104.
        /// </summary>
        private byte GetHighByte(ushort value)
        {
            return (byte)(value / 256);
        }

        private byte GetLowByte(ushort value)
        {
            return (byte)(value % 256);
        }

        /// <summary>
        /// Line spacing plus the vertical offset sent before the line. On a horizontal label this
        /// is 120 for a first line, 180 for a first double-height line, 120 for later double-height
        /// lines and 60 for later normal lines.
        /// </summary>
        private int LineHeightWeAboutToPrintInPixes(bool isDoubleHeight)
        {
            return CalculateLineSpacing() + CalculateVerticalPositionForNewLine(isDoubleHeight);
        }

        /// <summary>
        /// Only switching Bottom on has an effect; switching it off sends nothing.
        /// </summary>
        private void OnBottomChanged()
        {
            if (!_bottom)
            {
                LogDiagnostic("L90 Logs : OnBottomChanged : return if _bottom is not null");
                return;
            }

            SetAbsoluteVerticalPrintPositionForBottomLines();
        }

        /// <summary>
        /// Clears the directive for the newly selected justification, not the one being left.
        /// </summary>
        private void OnJustificationChanged()
        {
            _justificationDirectives[_justification].Clear();
        }

        /// <summary>
        /// Sent as a group whenever Orientation is set, when the bottom position is applied, and
        /// after every form feed caused by a full label.
        /// </summary>
        private void OnOrientationChanged()
        {
            SelectPageMode();
            SetPrintArea();
            SelectPrintDirection();
        }

        private void OnPrintModeChanged()
        {
            SelectPrintMode();
        }

        private void OnReverseChanged()
        {
            SetReversePrintMode();
        }

        /// <summary>
        /// Exception types are compared exactly, so only those three types become PrinterException;
        /// derived types such as ArgumentNullException pass through unchanged. Status is refreshed
        /// in finally even when opening fails. With updateStatus, an offline printer causes
        /// PrinterException, and the port is left open.
        /// </summary>
        private void OpenInternal(bool updateStatus)
        {
            if (_port?.IsOpen ?? true)
            {
                LogDiagnostic("L90 Logs : OpenInternal : return if port is open");
                return;
            }

            Func<Type, bool> canHandle = i => i == typeof(ArgumentException) || i == typeof(IOException) || i == typeof(UnauthorizedAccessException);
            try
            {
                _port.Open();
            }
            catch (Exception exception) when (canHandle(exception.GetType()))
            {
                LogDiagnostic(exception.Message);
                throw new PrinterException(exception);
            }
            finally
            {
                if (updateStatus) UpdateStatusInternal();
            }

            // Only applies with updateStatus; UpdateStatus opens with false and checks status
            // afterward.
            if (updateStatus && !Status.IsOnline)
            {
                LogDiagnostic(UserMessages.PrinterNotOnline);
                throw new PrinterException(UserMessages.PrinterNotOnline);
            }
        }

        private void PadString(ref string value, bool prepend, Func<string, bool> isPadRequired)
        {
            while (isPadRequired(value))
            {
                value = prepend ? " " + value : value + " ";
            }
        }

        /// <summary>
        /// Queues the cut-position setting with a two-byte parameter length of 2, followed by the
        /// fn and m values.
        /// </summary>
        private void PrepareCut()
        {
            byte f_barcode = 0x42;
            byte j_cutPosition = 0x30;
            byte nLow = GetLowByte(2);
            byte nHigh = GetHighByte(2);
            EnqueueData(0x1c, 0x28, 0x4c, nLow, nHigh, f_barcode, j_cutPosition); // FS + '(' + 'L' <pL> <pH> <fn> <m>
        }

        /// <summary>
        /// Replays queued commands first so the current mode is final, then trims the line one
        /// character at a time until it fits the width. The line is placed at the given start
        /// offset, the vertical move is sent once per line, and the text is printed and fed.
        /// </summary>
        private void PrintLine(string line, Func<string, ushort> getStartingPrintPosition)
        {
            if (string.IsNullOrEmpty(line))
            {
                LogDiagnostic("L90 Logs : PrintLine2 : return if line is null");
                PrintLineFeedInternal(true);
                return;
            }

            DequeueCommands();
            TrimString(ref line, i => i.Length * CharacterDotWidth > PrintAreaDotWidth);

            // -note this exists because when right justification of a word, was using the length of this to
            // calculate where on the page it belongs, but word/char wrapping changes where this needs to be to start rendering characters
            SetPrintPosition(getStartingPrintPosition(line));
            // Here double height is taken only from the current mode, because the queues have just
            // been replayed and cleared.
            bool isDoubleHeight = _printMode.HasFlag(PrintMode.DoubleHeight);

            SetVerticalPrintPosition(isDoubleHeight);
            PrintTextInternal(line);
            PrintLineFeedInternal(true);
        }

        /// <summary>
        /// Collects the double-height flags before predicting the line height, so the form-feed
        /// check can run before the queued commands are replayed.
        /// </summary>
        private void PrintLineFeedInternal(bool ignoreCommands)
        {
            UpdateJustificationAttribues();

            bool isDoubleHeight = _printMode.HasFlag(PrintMode.DoubleHeight) || _justificationDirectives.Values.Any(i => i.ContainsDoubleHeight);
            // True when every directive is empty, checked before the replay clears them.
            bool isDirectivesContainCommand = _justificationDirectives.Values.All(i => i.Commands.Count == 0);
            FfIfItDoesntFit(LineHeightWeAboutToPrintInPixes(isDoubleHeight));
            DequeueCommands();

            // If print not requested then set the print position
            //** This was not being set if no new text was being printed, causing previous new line and other enqueued commands not being rendered **
            // note: this caused DequeueCommands() to get called twice, but if it isn't and commands are enqueued, they won't ever be rendered
            if (!ignoreCommands && isDirectivesContainCommand)
            {
                SetVerticalPositionForNewLine(isDoubleHeight);
            }

            EnqueueLf(isDoubleHeight);
            // Lets the next line send its own vertical move.
            _isVerticalPrintPositionSet = false;
        }

        private void PrintTextInternal(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                LogDiagnostic("L90 Logs : PrintTextInternal : return if text is null");
                return;
            }

            EnqueueData(text);
        }

        private void SelectPageMode()
        {
            EnqueueData(0x1b, 0x4c); // ESC + 'L' - P.388 of TM-L90 Epson OPOS ADG Revision 7
        }

        /// <summary>
        /// None sends nothing, and any value other than Horizontal, Vertical or None throws
        /// NotSupportedException.
        /// </summary>
        private void SelectPrintDirection()
        {
            byte dd = 0; // UDLR

            switch (_orientation)
            {
                case LabelOrientation.Horizontal:
                    dd = 0; // sideways.
                    break;

                case LabelOrientation.Vertical:
                    dd = 3; // upsidedown.
                    break;

                case LabelOrientation.None:
                    return;

                default:
                    throw new NotSupportedException();
            }

            EnqueueData(0x1b, 0x54, dd); // P.613 of TM-L90 Epson OPOS ADG Revision 7 | ESC T
        }

        /// <summary>
        /// Sends the whole mode byte, so every flag is restated at once.
        /// </summary>
        private void SelectPrintMode()
        {
            byte n = (byte)_printMode;
            EnqueueData(0x1b, 0x21, n); // P.617 of TM-L90 Epson OPOS ADG Revision 7
        }

        /// <summary>
        /// The buffer is replaced before sending, so if SendData throws, the bytes taken here are
        /// not sent again.
        /// </summary>
        private void SendBufferInternal()
        {
            byte[] bytes = _memoryStream.ToArray();
            _memoryStream.Dispose();
            _memoryStream = new MemoryStream();

            SendData(bytes);
        }

        /// <summary>
        /// Opens the port with a status check if needed, then writes in 2048-byte pieces with a 100
        /// ms pause between them; 5000 bytes go out as 2048, 2048 and 904, with two pauses. A write
        /// timeout closes the port without a status refresh and is rethrown as PrinterException.
        /// </summary>
        private void SendData(params byte[] bytes)
        {
            if (_port == null || bytes.IsNullOrEmpty())
            {
                LogDiagnostic("L90 Logs : SendData : return if _port or bytes are null");
                return;
            }

            if (!IsInitialized())
            {
                OpenInternal(true);
            }

            try
            {
                LogDiagnostic(BitConverter.ToString(bytes));

                int count = 0;
                while (count < bytes.Length)
                {
                    if (count > 0)
                    {
                        Thread.Sleep(SendDataMillisecondsTimeout);
                    }

                    int length = Math.Min(SendBufferBytesCapacity, bytes.Length - count);
                    _port.Write(bytes, count, length);
                    count += length;
                }
            }
            catch (TimeoutException exception)
            {
                CloseInternal(false);
                throw new PrinterException(exception);
            }
        }

        /// <summary>
        /// Reserves BottomLineCount lines of 30 dots each (60 when not Vertical) at the bottom of
        /// the label. Two horizontal lines need 120 dots, so on a 627-dot area the position is 507.
        /// The page setup is sent again first, and a form feed is forced when the reserved lines
        /// plus 30 dots would not fit.
        /// </summary>
        private void SetAbsoluteVerticalPrintPositionForBottomLines()
        {
            if (BottomLineCount == 0)
            {
                LogDiagnostic("L90 Logs : SetAbsoluteVerticalPrintPositionForBottomLines : return if BottomLineCount == 0");
                return;
            }

            SetOrientation(_orientation);
            ushort byteCount = (ushort)(BottomLineCount * 30);
            if (_orientation != LabelOrientation.Vertical) byteCount *= 2;
            FfIfItDoesntFit(byteCount + 30);
            int position = PrintAreaDotHeight - byteCount;
            byte positionHigh = GetHighByte((ushort)position);
            byte positionLow = GetLowByte((ushort)position);
            EnqueueData(0x1d, 0x24, positionLow, positionHigh); // GS $

            // The log argument also decrements BottomLineCount, so each call reserves one line
            // fewer the next time.
            LogDiagnostic("L90 Logs : SetAbsoluteVerticalPrintPositionForBottomLines : BottomLineCount = " + (--BottomLineCount).ToString());
        }

        private void SetBottom(bool value)
        {
            if (_bottom == value)
            {
                LogDiagnostic("L90 Logs : SetBottom : return if _bottom == value");
                return;
            }

            _bottom = value;
            OnBottomChanged();
        }

        private void SetJustification(JustificationType value)
        {
            if (_justification == value)
            {
                LogDiagnostic("L90 Logs : SetJustification : return if _justification == value");
                return;
            }

            _justification = value;
            OnJustificationChanged();
        }

        /// <summary>
        /// Always sends the double-height spacing, because CalculateLineSpacing is called with its
        /// default argument.
        /// </summary>
        private void SetLineSpacing()
        {
            byte height = CalculateLineSpacing();
            EnqueueData(0x1b, 0x33, height); // P.608 of TM-L90 Epson OPOS ADG Revision 7
        }

        private void SetOrientation(LabelOrientation value)
        {
            _orientation = value;
            OnOrientationChanged();
        }

        /// <summary>
        /// The origin is fixed at 0,0. Width and height are sent low byte first, so 360 dots go out
        /// as 104, 1.
        /// </summary>
        private void SetPrintArea()
        {
            byte hpH = GetHighByte(PrintAreaDotWidth);
            byte hpL = GetLowByte(PrintAreaDotWidth);
            byte vpH = GetHighByte(PrintAreaDotHeight);
            byte vpL = GetLowByte(PrintAreaDotHeight);

            byte dxH = 0;
            byte dxL = 0;
            byte dyH = 0;
            byte dyL = 0;

            EnqueueData(0x1b, 0x57, dxL, dxH, dyL, dyH, hpL, hpH, vpL, vpH); // P.616 of TM-L90 Epson OPOS ADG Revision 7 | // ESC W
        }

        /// <summary>
        /// Returns when the flag already has the requested state, so the mode byte is sent only on
        /// a real change.
        /// </summary>
        private void SetPrintMode(PrintMode printMode, bool value)
        {
            if (!_printMode.HasFlag(printMode) ^ value)
            {
                LogDiagnostic("L90 Logs : SetPrintMode : return");
                return;
            }

            if (_printMode.HasFlag(printMode))
            {
                _printMode &= ~printMode;
            }
            else
            {
                _printMode |= printMode;
            }

            OnPrintModeChanged();
        }

        /// <summary>
        /// Sets the position to the margin alone, the same as SetPrintPosition(0).
        /// </summary>
        private void SetPrintPosition()
        {
            byte dataHigh = GetHighByte(PrintAreaDotMargin);
            byte dataLow = GetLowByte(PrintAreaDotMargin);
            EnqueueData(0x1b, 0x5c, dataLow, dataHigh); // P.619 of TM-L90 Epson OPOS ADG Revision 7 | // ESC \
        }

        /// <summary>
        /// Offsets are relative to the margin: with 18 margin dots, an offset of 110 is sent as
        /// 128.
        /// </summary>
        private void SetPrintPosition(ushort position)
        {
            ushort newPosition = (ushort)(PrintAreaDotMargin + position);
            byte dataHigh = GetHighByte(newPosition);
            byte dataLow = GetLowByte(newPosition);
            EnqueueData(0x1b, 0x5c, dataLow, dataHigh); // P.619 of TM-L90 Epson OPOS ADG Revision 7 | // ESC \
        }

        /// <summary>
        /// Sends the reverse setting only when it changes; the setting then holds across lines
        /// until changed again.
        /// </summary>
        private void SetReverse(bool value)
        {
            if (_reverse == value)
            {
                LogDiagnostic("L90 Logs : SetReverse : return if _reverse == value ");
                return;
            }

            _reverse = value;
            OnReverseChanged();

            LogDiagnostic("L90 Logs : SetReverse : value : " + value.ToString());
        }

        private void SetReversePrintMode()
        {
            byte setting = (byte)(_reverse ? 1 : 0);
            EnqueueData(0x1d, 0x42, setting); // P.626 of TM-L90 Epson OPOS ADG Revision 7
        }

        /// <summary>
        /// The offset from CalculateVerticalPositionForNewLine is sent as a 16-bit two's complement
        /// value, so -60 goes out as 0xC4, 0xFF.
        /// </summary>
        private void SetVerticalPositionForNewLine(bool isDoubleHeight)
        {
            ushort position = (ushort)CalculateVerticalPositionForNewLine(isDoubleHeight);
            byte positionAbsHigh = GetHighByte(position);
            byte positionAbsLow = GetLowByte(position);
            EnqueueData(0x1d, 0x5c, positionAbsLow, positionAbsHigh); // P.632 of TM-L90 Epson OPOS ADG Revision 7
        }

        private void SetVerticalPrintPosition(bool isDoubleHeight)
        {
            // notice for the else case, we do nothing right now
            // This is so:
            // if we are printing more than one line of text on a justification before a print line feed is received,
            // we only need to set it once, rather than changing it with every line of text that on that justification

            if (_isVerticalPrintPositionSet)
            {
                LogDiagnostic("L90 Logs : SetVerticalPrintPosition : return because _isVerticalPrintPositionSet is true");
                return;
            }

            SetVerticalPositionForNewLine(isDoubleHeight);
            _isVerticalPrintPositionSet = true;
        }

        /// <summary>
        /// On a tie, valueA is trimmed.
        /// </summary>
        private void TrimEndCharFromLongestString(ref string valueA, ref string valueB)
        {
            if (valueA.Length >= valueB.Length)
            {
                valueA = valueA.TrimEndChar();
            }
            else
            {
                valueB = valueB.TrimEndChar();
            }
        }

        private void TrimString(ref string value, Func<string, bool> isTrimRequired)
        {
            while (isTrimRequired(value))
            {
                value = value.TrimEndChar();
            }
        }

        /// <summary>
        /// Shortens whichever string is longer, one character per pass, until the predicate accepts
        /// the pair.
        /// </summary>
        private void TrimStrings(ref string valueA, ref string valueB, Func<string, string, bool> isTrimRequired)
        {
            while (isTrimRequired(valueA, valueB))
            {
                TrimEndCharFromLongestString(ref valueA, ref valueB);
            }
        }

        /// <summary>
        /// Only sets the flags and never clears them; JustificationDirective.Clear does that. A
        /// print-mode command that turns double height off does not count, but one that turns it
        /// on, alone or with other flags, does.
        /// </summary>
        private void UpdateJustificationAttribues()
        {
            foreach (JustificationType justification in _justifications)
            {
                LogDiagnostic("L90 Logs : UpdateJustificationAttribues : Justification : " + justification.ToString());

                JustificationDirective directive = _justificationDirectives[justification];

                foreach (Command command in directive.Commands)
                {
                    if (command is PrintModeCommand printModeCommand)
                    {
                        LogDiagnostic("L90 Logs : UpdateJustificationAttribues : Command : PrintModeCommand = " + printModeCommand.Value.ToString());

                        if (printModeCommand.PrintMode.HasFlag(PrintMode.DoubleHeight) && printModeCommand.Value)
                        {
                            directive.ContainsDoubleHeight = true;
                        }
                    }
                    else if (command is TextCommand)
                    {
                        LogDiagnostic("L90 Logs : UpdateJustificationAttribues : Command : TextCommand");

                        directive.ContainsText = true;
                    }
                    else
                    {
                        LogDiagnostic("L90 Logs : UpdateJustificationAttribues : Command : Other");
                    }
                }
            }
        }

        /// <summary>
        /// Status starts at zero on each call, so a closed port or a failed query leaves it at
        /// zero. The query goes out through SendBufferInternal, which also writes any bytes still
        /// buffered, and then one byte is read within the 500 ms read timeout. Only IOException,
        /// PrinterException and TimeoutException, matched exactly, are caught; each closes the port
        /// without another status refresh.
        /// </summary>
        private void UpdateStatusInternal()
        {
            Status.StatusByte = 0;
            Status.StatusTime = DateTime.Now;

            if (!IsInitialized())
            {
                LogDiagnostic("L90 Logs : UpdateStatusInternal : return if not initialized");
                return;
            }

            Func<Type, bool> canHandle = i => i == typeof(IOException) || i == typeof(PrinterException) || i == typeof(TimeoutException);
            try
            {
                byte n = 2; // Offline status
                EnqueueData(0x10, 0x04, n); // DLE + EOT - P.83 of TM-L90 Epson OPOS ADG Revision 7
                SendBufferInternal();
                Status.StatusByte = (byte)_port.ReadByte();
            }
            catch (Exception exception) when (canHandle(exception.GetType()))
            {
                LogDiagnostic("L90 Logs : UpdateStatusInternal : catch ");
                LogDiagnostic(exception.Message);
                CloseInternal(false);
            }
        }

        #endregion
    }
}
