/*
 * Declares helpers for printing payment receipts and exposes the print settings and
 * IOrderingPrintService they use. PrintGiftCardBalanceTask reads PostPrintFeedLines as a count of
 * trailing blank lines and PrintJobExpireShortTime as minutes until the job expires.
 */
using Pos;
using Pos.Interfaces;
using Pos.State;
using Pos.State.Ordering;
using System;

namespace Payment.Common
{
    public interface IPaymentPrintHelper
    {
        void AddSuggestedTipsToPrintJob(PrintJob printJob, decimal tippableTotal, string header = null);

        void AddOrderNameToPrintJob(PrintJob job, Order order);

        void PrintDraft(Order order, int paymentId, bool checkCeiling = true, int? printerId = null);
        void PrintPaymentVoid(Order order, IPayment payment, decimal amount);

        DateTime GetPrintExpireTime(Order order);

        int PostPrintFeedLines { get; }
        int PrintJobExpireShortTime { get; }
        IOrderingPrintService PrintService { get; }
    }
}
