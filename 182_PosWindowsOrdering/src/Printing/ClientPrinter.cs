/*
 * Forwards printer commands to an injected printer server, sending every member through one of
 * four SafeInvoke overloads. Members that need receipt-only or label-only features cast Server to
 * IReceiptPrinterServer or ILabelPrinterServer. If Server is null, or is not the needed kind, the
 * call does nothing and any query returns its type's default, such as false. Server must be
 * assigned before any call has an effect, and the order of calls after that is left to the server.
 * Printer is only stored here and is not read by the shown code.
 */
using Syrator.Foundation;
using Syrator.Hardware;
using Pos.Interfaces;
using Pos.Windows.Interfaces;
using System;
using System.Drawing.Imaging;

namespace Pos.Windows.Ordering.Printing
{
    public class ClientPrinter : IClientPrinter
    {
        /// <summary>
        /// The getter is private, so callers can replace the server but can only reach it through
        /// the forwarding members below; a null value turns every member into a no-op.
        /// </summary>
        internal IPrinterServer Server { private get; set; }

        /// <summary>
        /// Handlers are attached to the server that is assigned at subscription time. If Server is
        /// null or not a receipt server, the add or remove is dropped, and a later change of Server
        /// does not move existing handlers to the new server.
        /// </summary>
        public event CashDrawerStatusChangedDelegate CashDrawerStatusChanged
        {
            add
            {
                this.SafeInvoke<IReceiptPrinterServer>(i => i.CashDrawerStatusChanged += value);
            }
            remove
            {
                this.SafeInvoke<IReceiptPrinterServer>(i => i.CashDrawerStatusChanged -= value);
            }
        }

        public bool Bold
        {
            set
            {
                this.SafeInvoke(i => i.Bold = value);
            }
        }

        public bool Bottom
        {
            set
            {
                this.SafeInvoke<ILabelPrinterServer>(i => i.Bottom = value);
            }
        }

        public byte BottomLineCount
        {
            set
            {
                this.SafeInvoke<ILabelPrinterServer>(i => i.BottomLineCount = value);
            }
        }

        /// <summary>
        /// Returns false when there is no server or it is not a receipt server, so callers cannot
        /// tell an unsupported printer apart from one that cannot change style within a line.
        /// </summary>
        public bool CanChangePrintStyleInLine
        {
            get
            {
                return this.SafeInvoke<IReceiptPrinterServer, bool>(i => i.CanChangePrintStyleInLine);
            }
        }

        public bool DoubleHeight
        {
            set
            {
                this.SafeInvoke(i => i.DoubleHeight = value);
            }
        }

        public bool DoubleWidth
        {
            set
            {
                this.SafeInvoke(i => i.DoubleWidth = value);
            }
        }

        public bool FontB
        {
            set
            {
                this.SafeInvoke<ILabelPrinterServer>(i => i.FontB = value);
            }
        }

        public decimal Height
        {
            set
            {
                this.SafeInvoke<ILabelPrinterServer>(i => i.Height = value);
            }
        }

        public JustificationType Justification
        {
            set
            {
                // The value is converted through PrintHelper.GetJustificationType before it
                // reaches the server, because the server property uses its own justification type.
                this.SafeInvoke(i => i.Justification = PrintHelper.GetJustificationType(value));
            }
        }

        public LabelOrientation Orientation
        {
            set
            {
                // Orientation is converted the same way, and only label servers receive it.
                this.SafeInvoke<ILabelPrinterServer>(i => i.Orientation = PrintHelper.GetLabelOrientation(value));
            }
        }

        public bool Red
        {
            set
            {
                this.SafeInvoke<IReceiptPrinterServer>(i => i.Red = value);
            }
        }

        public bool Reverse
        {
            set
            {
                this.SafeInvoke(i => i.Reverse = value);
            }
        }

        public decimal Separation
        {
            set
            {
                this.SafeInvoke<ILabelPrinterServer>(i => i.Separation= value);
            }
        }

        public decimal Width
        {
            set
            {
                this.SafeInvoke<ILabelPrinterServer>(i => i.Width= value);
            }
        }

        public bool Wrap
        {
            set
            {
                this.SafeInvoke<ILabelPrinterServer>(i => i.Wrap = value);
            }
        }

        public Printer Printer { get; set; }

        public void Close()
        {
            this.SafeInvoke(i => i.Close());
        }

        public void Cut()
        {
            this.SafeInvoke(i => i.Cut());
        }

        public void Initialize(PrinterServerSettings settings)
        {
            this.SafeInvoke(i => i.Initialize(settings));
        }

        /// <summary>
        /// Returns false both for a closed drawer and when the server is missing or not a receipt
        /// server.
        /// </summary>
        public bool IsDrawerOpen(byte drawer)
        {
            return this.SafeInvoke<IReceiptPrinterServer, bool>(i => i.IsDrawerOpen(drawer));
        }

        /// <summary>
        /// Returns false when no server is assigned, because the default of bool is false.
        /// </summary>
        public bool IsInitialized()
        {
            return this.SafeInvoke(i => i.IsInitialized());
        }

        public void Open()
        {
            this.SafeInvoke(i => i.Open());
        }

        public void OpenDrawer(byte drawer)
        {
            this.SafeInvoke<IReceiptPrinterServer>(i => i.OpenDrawer(drawer));
        }

        public void PrintBarcode(string data, BarcodeSymbology symbology)
        {
            this.SafeInvoke<IReceiptPrinterServer>(i => i.PrintBarcode(data, symbology));
        }

        public void PrintCenteredLine(string line)
        {
            this.SafeInvoke(i => i.PrintCenteredLine(line));
        }

        public void PrintCenterRight(string center, string right)
        {
            this.SafeInvoke<ILabelPrinterServer>(i => i.PrintCenterRight(center, right));
        }

        public void PrintFilledLine(char character)
        {
            this.SafeInvoke<IReceiptPrinterServer>(i => i.PrintFilledLine(character));
        }

        public void PrintImage(byte imageNumber)
        {
            this.SafeInvoke<IReceiptPrinterServer>(i => i.PrintImage(imageNumber));
        }

        public void PrintLeftCenter(string left, string center)
        {
            this.SafeInvoke<ILabelPrinterServer>(i => i.PrintLeftCenter(left, center));
        }

        public void PrintLeftCenterRight(string left, string center, string right)
        {
            this.SafeInvoke(i => i.PrintLeftCenterRight(left, center, right));
        }

        public void PrintLeftRight(string left, string right)
        {
            this.SafeInvoke(i => i.PrintLeftRight(left, right));
        }

        public void PrintLine(string line)
        {
            this.SafeInvoke(i => i.PrintLine(line));
        }

        public void PrintLineFeed()
        {
            this.SafeInvoke(i => i.PrintLineFeed());
        }

        public void PrintQRCode(string data)
        {
            this.SafeInvoke<IReceiptPrinterServer>(i => i.PrintQRCode(data));
        }

        public void PrintRight(string right)
        {
            this.SafeInvoke(i => i.PrintRight(right));
        }

        public void PrintText(string text)
        {
            this.SafeInvoke(i => i.PrintText(text));
        }

        /// <summary>
        /// Overload for commands shared by every printer server: it only checks for null and passes
        /// Server as an IPrinterServer.
        /// </summary>
        private void SafeInvoke(Action<IPrinterServer> action)
        {
            if (this.Server == null)
            {
                return;
            }
            action(this.Server);
        }

        /// <summary>
        /// Query overload for a specific server kind. The as-cast yields null for a missing or
        /// mismatched server, which returns default(TResult). For example, IsDrawerOpen on a
        /// label-only server returns false without calling the server.
        /// </summary>
        private TResult SafeInvoke<T, TResult>(Func<T, TResult> action)
            where T : class
        {
            var server = this.Server as T;
            if(server == null)
            {
                return default(TResult);
            }
            return action(server);
        }

        /// <summary>
        /// Command overload for a specific server kind; a mismatched or missing server skips the
        /// action silently.
        /// </summary>
        private void SafeInvoke<T>(Action<T> action) 
            where T : class
        {
            var server = this.Server as T;
            if(server == null)
            {
                return;
            }
            action(server);
        }

        /// <summary>
        /// Query overload for members shared by every printer server; it returns default(TResult)
        /// only when Server is null.
        /// </summary>
        private TResult SafeInvoke<TResult>(Func<IPrinterServer, TResult> action)
        {
            if (this.Server == null)
            {
                return default(TResult);
            }
            return action(this.Server);
        }


        public void SendBuffer()
        {
            this.SafeInvoke(i => i.SendBuffer());
        }

        public void UpdateStatus()
        {
            this.SafeInvoke(i => i.UpdateStatus());
        }

    }
}
