/*
 * Checks that the payment, a voucher-printing tender, the current terminal and the printer all
 * exist, and that the signature ceiling doesn't exempt the amount; otherwise it returns without
 * printing. Every copy is built before any is sent. Each copy carries the header, order name,
 * optional employee, tender, masked card, optional cardholder and auth code, and the amount. It
 * then adds tip lines on sales, the signature line and that copy's text, followed by feed lines
 * and a cut.
 */
using System.Collections.Generic;
using Payment.Common;
using Pos.Clients;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;

namespace Pos.Windows.Ordering.Tasks
{
    /// <summary>
    /// Prints the signature drafts of a credit card payment, one per configured draft copy, on the
    /// given printer or the terminal's local one (through its reroute).
    /// </summary>
    public class PrintCreditCardDraftTask
    {
        private readonly CreditCardPayment _cardPayment;
        /// <summary>
        /// When false, the signature ceiling is ignored and drafts print for any amount.
        /// </summary>
        private readonly bool _checkCeiling;
        private readonly Order _order;
        private readonly IPaymentPrintHelper _printHelper;
        private readonly int? _printerId;

        internal PrintCreditCardDraftTask(IPaymentPrintHelper printHelper, Order order, CreditCardPayment cardPayment, bool checkCeiling, int? printerId)
        {
            _printHelper = printHelper;
            _order = order;
            _cardPayment = cardPayment;
            _checkCeiling = checkCeiling;
            _printerId = printerId;
        }

        public void Execute()
        {
            // Client and settings come from the static PosWindowsClient.ClientInterface, not from
            // the constructor.
            var client = PosWindowsClient.ClientInterface;
            var settings = client.Settings;
            if (_cardPayment == null)
                return;

            var tender = settings.Tenders.GetById(_cardPayment.TenderId);
            if (tender == null || !tender.PrintCreditVouchers)
                return;

            // Below the signature ceiling no signature, so no draft, for the card entries it applies to.
            var cardOptions = settings.Options.Payment.CreditCard;
            bool ceilingApplies = _cardPayment.CardPresent ? cardOptions.ApplyCeilingToSwipedCards : cardOptions.ApplyCeilingToManualCards;
            // Only amounts strictly below the ceiling skip printing: with a ceiling of 25, an
            // amount of 20 prints nothing and an amount of 25 prints drafts.
            if (_checkCeiling && ceilingApplies && cardOptions.SignatureRequiredCeiling > _cardPayment.Amount)
                return;

            // A null lookup stays null through the cast and ends the task.
            var terminal = (OrderingTerminal)settings.Terminals.GetById(client.CurrentTerminalId);
            if (terminal == null)
                return;

            var printer = settings.Printers.GetById(_printerId ?? terminal.LocalPrinterId);
            if (printer == null)
                return;

            var options = settings.Options.Printing.Credit;
            PrinterState printerState = client.GetPrinterState(printer.Id);
            // A reroute id of 0 means no reroute: printer 3 rerouted to 7 sends every copy to 7,
            // otherwise every copy goes to 3.
            int routedPrinterId = printerState.ReroutePrinterId == 0 ? printer.Id : printerState.ReroutePrinterId;
            // Only four copy texts exist, so copies past the fourth print without one.
            string[] draftTexts = { options.DraftTextCopy1, options.DraftTextCopy2, options.DraftTextCopy3, options.DraftTextCopy4 };
            var jobs = new List<PrintJob>();
            // A DraftCopies value of 0 or less builds no job and prints nothing.
            for (int i = 0; i < options.DraftCopies; i++)
            {
                var job = new PrintJob(client.CurrentTerminalId, routedPrinterId);
                _printHelper.PrintService.AddHeaderToPrintJob(job, _order.OpenTime.ToLocalTime());
                _printHelper.AddOrderNameToPrintJob(job, _order);
                if (options.ShowEmployeeName)
                {
                    Employee employee = settings.Employees.GetById(_order.OwnerId);
                    if (employee != null)
                        job.AddLine(employee.DisplayName);
                }
                job.AddNewLine();
                job.AddLine(tender.Name);
                job.AddLine(_cardPayment.MaskedCardNumber);
                if (options.ShowCardholderName && !string.IsNullOrEmpty(_cardPayment.CardHolderName))
                    job.AddLine(_cardPayment.CardHolderName);
                if (!string.IsNullOrEmpty(_cardPayment.AuthorizationCode))
                    job.AddLine("Auth: " + _cardPayment.AuthorizationCode);
                job.AddLeftAndRightLine(_order.Refund ? "Refund" : "Sale", _cardPayment.Amount.ToString("C"));
                // Refunds get neither the blank tip and total lines nor suggested tips.
                if (options.AddTipLine && !_order.Refund)
                {
                    job.AddNewLine();
                    job.AddLeftAndRightLine("Tip", "__________");
                    job.AddLeftAndRightLine("Total", "__________");
                    _printHelper.AddSuggestedTipsToPrintJob(job, _cardPayment.Amount);
                }
                job.AddLine("\n\n\n");
                job.AddLine("X______________________________");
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

            // Each job gets an expiry time from the helper for this order.
            foreach (var job in jobs)
                _printHelper.PrintService.PrintJob(job, _printHelper.GetPrintExpireTime(_order));
        }
    }
}
