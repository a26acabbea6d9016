/*
 * Returns without printing when the payment, the current terminal or the printer is missing; a
 * missing tender only drops the tender line. All copies are built before any is sent. Each copy
 * shows the header, order name, optional employee, tender, masked card number, amount and
 * remaining balance. It then adds optional suggested tips, an optional signature line and that
 * copy's text, followed by feed lines and a cut.
 */
using System.Collections.Generic;
using Payment.Common;
using Pos.Clients;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Syrator.Credit;

namespace Pos.Windows.Ordering.Tasks
{
    /// <summary>
    /// Prints the vouchers of a gift card payment, one per configured gift card draft copy, on the
    /// given printer or the terminal's local one (through its reroute).
    /// </summary>
    public class PrintGiftCardDraftTask
    {
        private readonly GiftCardPayment _cardPayment;
        /// <summary>
        /// Supplies the settings, the current terminal and the printer state, in place of a static
        /// client.
        /// </summary>
        private readonly IClientInterface _clientInterface;
        private readonly Order _order;
        private readonly IPaymentPrintHelper _printHelper;
        private readonly int? _printerId;

        internal PrintGiftCardDraftTask(IPaymentPrintHelper printHelper, GiftCardPayment cardPayment, IClientInterface clientInterface, Order order, int? printerId)
        {
            _printHelper = printHelper;
            _cardPayment = cardPayment;
            _clientInterface = clientInterface;
            _order = order;
            _printerId = printerId;
        }

        public void Execute()
        {
            var settings = _clientInterface.Settings;
            if (_cardPayment == null)
                return;

            var terminal = (OrderingTerminal)settings.Terminals.GetById(_clientInterface.CurrentTerminalId);
            if (terminal == null)
                return;

            var printer = settings.Printers.GetById(_printerId ?? terminal.LocalPrinterId);
            if (printer == null)
                return;

            // Unlike the credit draft, a missing tender doesn't stop printing; the null check
            // below only drops its line.
            var tender = settings.Tenders.GetById(_cardPayment.TenderId);
            var options = settings.Options.Printing.GiftCardVoucher;
            PrinterState printerState = _clientInterface.State.GetPrinterState(printer.Id);
            // A reroute id of 0 means no reroute; any other id takes the copies instead of the
            // chosen printer.
            int routedPrinterId = printerState.ReroutePrinterId == 0 ? printer.Id : printerState.ReroutePrinterId;
            string[] draftTexts = { options.Copy1DraftText, options.Copy2DraftText, options.Copy3DraftText, options.Copy4DraftText };
            var jobs = new List<PrintJob>();
            // A DraftCopies value of zero or less prints nothing, and copies past the fourth get
            // no copy text.
            for (int i = 0; i < options.DraftCopies; i++)
            {
                var job = new PrintJob(_clientInterface.CurrentTerminalId, routedPrinterId);
                _printHelper.PrintService.AddHeaderToPrintJob(job, _order.OpenTime.ToLocalTime());
                _printHelper.AddOrderNameToPrintJob(job, _order);
                if (options.ShowEmployeeName)
                {
                    Employee employee = settings.Employees.GetById(_order.OwnerId);
                    if (employee != null)
                        job.AddLine(employee.DisplayName);
                }
                job.AddNewLine();
                if (tender != null)
                    job.AddLine(tender.Name);
                // The full card number is masked here by CardHelper before it is printed.
                job.AddLine(CardHelper.MaskGiftCardNumber(_cardPayment.CardNumber));
                job.AddLeftAndRightLine(_order.Refund ? "Refund" : "Sale", _cardPayment.Amount.ToString("C"));
                job.AddLeftAndRightLine("Balance", _cardPayment.BalanceRemaining.ToString("C"));
                // Only sales get suggested tips, and gift card vouchers never get blank tip or
                // total lines.
                if (options.SuggestTips && !_order.Refund)
                    _printHelper.AddSuggestedTipsToPrintJob(job, _cardPayment.Amount);
                // Without this option the voucher has no signature line and no blank lines before
                // it.
                if (options.PrintSignatureLine)
                {
                    job.AddLine("\n\n\n");
                    job.AddLine("X______________________________");
                }
                if (i < draftTexts.Length && !string.IsNullOrEmpty(draftTexts[i]))
                {
                    job.AddNewLine();
                    job.AddCenteredLine(draftTexts[i]);
                }
                for (int j = 0; j < _printHelper.PostPrintFeedLines; j++)
                    job.AddNewLine();
                job.AddCut(85);
                jobs.Add(job);
            }

            // Nothing is sent until every copy is built, and each job expires at the time the
            // helper gives for the order.
            foreach (var job in jobs)
                _printHelper.PrintService.PrintJob(job, _printHelper.GetPrintExpireTime(_order));
        }
    }
}
