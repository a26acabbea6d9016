using System;
using Payment.Common;
using Payment.ExternalProcessor.Properties;
using Pos;
using Pos.Clients;
using Pos.State;
using Pos.Windows;

namespace Payment.ExternalProcessor
{
    /// <summary>
    /// Prints a declined card's voucher on the terminal's local printer (or the printer it is
    /// rerouted to): the header, the order's name, the tender, the card, the cardholder and the
    /// processor's message.
    /// </summary>
    internal class PrintCreditDraftDeclineTask
    {
        private readonly string _cardHolderName;
        private readonly string _maskedCardNumber;
        private readonly string _message;
        private readonly Order _order;
        private readonly IPaymentPrintHelper _paymentPrintHelper;
        private readonly int _tenderId;

        internal PrintCreditDraftDeclineTask(IPaymentPrintHelper paymentPrintHelper, Order order, string message, int tenderId, string maskedCardNumber, string cardHolderName)
        {
            _paymentPrintHelper = paymentPrintHelper;
            _order = order;
            _message = message;
            _tenderId = tenderId;
            _maskedCardNumber = maskedCardNumber;
            _cardHolderName = cardHolderName;
        }

        /// <summary>
        /// Prints nothing when the current terminal is no ordering terminal or has no local printer.
        /// </summary>
        internal void Execute()
        {
            var client = PosWindowsClient.ClientInterface;
            var localTerminal = client.Terminals.GetById(client.CurrentTerminalId) as OrderingTerminal;
            var localPrinter = localTerminal == null ? null : client.Printers.GetById(localTerminal.LocalPrinterId);
            if (localPrinter == null)
            {
                return;
            }

            var reroutePrinterId = client.GetPrinterState(localPrinter.Id).ReroutePrinterId;
            var job = new PrintJob(client.CurrentTerminalId, reroutePrinterId == 0 ? localPrinter.Id : reroutePrinterId);
            _paymentPrintHelper.PrintService.AddHeaderToPrintJob(job, DateTime.Now);
            _paymentPrintHelper.AddOrderNameToPrintJob(job, _order);
            job.AddNewLine();
            job.AddCenteredLine(client.Tenders.GetById(_tenderId)?.Name ?? string.Empty);
            job.AddCenteredLine(Resources.Declined);
            job.AddNewLine();
            job.AddLine(_maskedCardNumber ?? string.Empty);
            if (!string.IsNullOrEmpty(_cardHolderName))
            {
                job.AddLine(_cardHolderName);
            }

            job.AddLine(_message ?? string.Empty);
            for (var i = 0; i < _paymentPrintHelper.PostPrintFeedLines; i++)
            {
                job.AddNewLine();
            }

            job.AddCut(85);
            _paymentPrintHelper.PrintService.PrintJob(job, DateTime.Now.AddMinutes(_paymentPrintHelper.PrintJobExpireShortTime));
        }
    }
}
