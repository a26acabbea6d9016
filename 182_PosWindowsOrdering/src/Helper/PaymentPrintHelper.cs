/*
 * Exposes payment printing helpers from OrderingPrintHelper through the IPaymentPrintHelper
 * interface so callers can take them as an injected dependency. One instance is built by the
 * static constructor and shared through Instance.
 */
using System;
using Payment.Common;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows.Ordering.Printing;

namespace Pos.Windows.Ordering.Helper
{
    /// <summary>
    /// Exposure wrapper for print helper functionality from a shared assembly (Pos.Windows.Ordering)
    /// </summary>
    public class PaymentPrintHelper : IPaymentPrintHelper
    {
        #region Statics

        private static readonly IPaymentPrintHelper _instance;
        public static IPaymentPrintHelper Instance => _instance;
        static PaymentPrintHelper() => _instance = new PaymentPrintHelper();

        #endregion

        #region Properties

        /// <summary>
        /// Fixed at six lines to feed after a print, independent of any setting.
        /// </summary>
        public int PostPrintFeedLines => 6;

        public int PrintJobExpireShortTime => OrderingPrintHelper.PrintJobExpireShortTime;

        /// <summary>
        /// Returns whatever OrderingPrintHelper.ServiceInstance holds at the time of each read,
        /// because this expression-bodied property stores no copy of its own.
        /// </summary>
        public IOrderingPrintService PrintService => OrderingPrintHelper.ServiceInstance;

        #endregion

        #region Methods

        /// <summary>
        /// Passes the total and the optional header on unchanged, so a null header reaches
        /// OrderingPrintHelper as null.
        /// </summary>
        public void AddSuggestedTipsToPrintJob(Pos.PrintJob printJob, decimal tippableTotal, string header = null)
        {
            OrderingPrintHelper.AddSuggestedTipsToPrintJob(printJob, tippableTotal, header);
        }

        public void AddOrderNameToPrintJob(Pos.PrintJob job, Order order)
        {
            OrderingPrintHelper.AddOrderNameToPrintJob(job, order);
        }

        public DateTime GetPrintExpireTime(Order order)
        {
            return OrderingPrintHelper.GetPrintExpireTime(order);
        }

        public void PrintDraft(Order order, int paymentId, bool checkCeiling = true, int? printerId = null)
        {
            OrderingPrintHelper.PrintDraft(order, paymentId);
        }

        public void PrintPaymentVoid(Order order, IPayment payment, decimal amount)
        {
            OrderingPrintHelper.PrintPaymentVoid(order, payment, amount);
        }

        #endregion
    }
}
