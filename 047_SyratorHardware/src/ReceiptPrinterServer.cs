/*
 * Base for receipt printers that adds cash drawer events on top of PrinterServer. Subscribing to
 * CashDrawerStatusChanged starts a timer whose OnTimer callback, written by each subclass, polls
 * the drawers and reports through StatusChanged. Removing the last subscriber disposes the timer.
 * Subclasses supply the drawer, barcode, image and QR printing operations.
 */
using System.Threading;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
    /// <summary>
    /// Base of the receipt printers: the cash drawers kicked through the printer, polled by a
    /// one-shot timer (re-armed by OnTimer) while anyone listens to CashDrawerStatusChanged.
    /// </summary>
    public abstract class ReceiptPrinterServer : PrinterServer, IReceiptPrinterServer
    {
        private CashDrawerStatusChangedDelegate _cashDrawerStatusChanged;

        protected ReceiptPrinterServer(ILogger logger) : base(logger)
        {
        }

        public abstract bool CanChangePrintStyleInLine { get; }
        public virtual bool Red { get; set; }

        protected CashDrawerStatus Drawer1Status { get; set; }
        protected CashDrawerStatus Drawer2Status { get; set; }

        /// <summary>
        /// The drawer polling timer; null while nobody listens.
        /// </summary>
        protected Timer Timer { get; private set; }

        public event CashDrawerStatusChangedDelegate CashDrawerStatusChanged
        {
            add
            {
                // LockObject comes from PrinterServer. Holding it keeps the delegate and the timer
                // in step when subscribers are added and removed on different threads.
                lock (LockObject)
                {
                    _cashDrawerStatusChanged += value;
                    if (Timer == null)
                    {
                        // The first tick comes after 100 ms, and the Infinite period means the
                        // timer fires only once unless it is changed again.
                        Timer = new Timer(OnTimer, null, 100, Timeout.Infinite);
                    }
                }
            }
            remove
            {
                lock (LockObject)
                {
                    _cashDrawerStatusChanged -= value;
                    // The timer is disposed only when the last handler leaves. Clearing the
                    // property lets a later subscriber create a new timer.
                    if (_cashDrawerStatusChanged == null && Timer != null)
                    {
                        Timer.Dispose();
                        Timer = null;
                    }
                }
            }
        }

        protected void StatusChanged(byte drawer, CashDrawerStatus status)
        {
            // Handlers run synchronously on whichever thread calls this. With no subscribers the
            // call does nothing.
            _cashDrawerStatusChanged?.Invoke(drawer, status);
        }

        protected abstract void OnTimer(object state);
        protected abstract CashDrawerStatus GetDrawerStatus(byte drawer);

        public virtual bool IsDrawerOpen(byte drawer)
        {
            // Any status other than Open gives false.
            return GetDrawerStatus(drawer) == CashDrawerStatus.Open;
        }

        public abstract void OpenDrawer(byte drawer);
        public abstract void PrintBarcode(string data, BarcodeSymbology symbology);
        public abstract void PrintFilledLine(char character);
        public abstract void PrintImage(byte imageNumber);
        public abstract void PrintQRCode(string data);
    }
}
