/*
 * Declares the print service that payment code uses to build and send receipts: adding headers,
 * inserting printer messages at a position, finishing a job and printing it.
 * PrintGiftCardBalanceTask calls AddHeaderToPrintJob first and PrintJob last. For PrintJob it
 * passes an expiry time computed from a short expiry in minutes.
 */
using Pos;
using Pos.Interfaces;
using Pos.State;
using Pos.Windows.Common.Printing;
using System;

namespace Payment.Common
{
    public interface IOrderingPrintService
    {

        void AddHeaderToPrintJob(PrintJob job);

        void AddHeaderToPrintJob(PrintJob job, DateTime? dtDisplayTime);

        void AddHeaderToPrintJob(PrintJob job, DateTime? dtDisplayTime, Order order);

        void AddPrinterMessages(IPrintJob job, Order order, PrinterMessagePosition position, PrinterMessageType printerMessageType);

        void AddPrinterMessagesWithPrintState(IPrintJob job, Order order, PrinterMessagePosition position, PrinterMessageType printerMessageType, OrderPrintState orderPrintState);

        void FinishPrintJob(PrintJob job);

        void PrintJob(PrintJob job, DateTime experiationDate);

        int PrintJobExpireShortTime { get; }
    }
}
