/*
 * Prints a gift card balance slip on the current terminal's local printer, or on that printer's
 * reroute target when one is set. The constructor captures the card number, balance and custom
 * display text and resolves a logger. Execute builds the job and sends it through the print
 * helper's print service. A missing terminal or printer ends Execute without printing. Any
 * exception is logged rather than rethrown, so callers never see a failure.
 */
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Clients;
using Pos.Windows;
using Pos.Windows.Common.Printing;
using System;


namespace Payment.Common.Printing
{
    public class PrintGiftCardBalanceTask
    {
        private readonly decimal _balance;
        private readonly string _cardNumber;
        private readonly string _customDisplay;
        private readonly IGiftCardService _giftCardService;
        private readonly ILogger _logger;
        private readonly IPaymentPrintHelper _paymentPrintHelper;

        public PrintGiftCardBalanceTask(IPaymentPrintHelper paymentPrintHelper, IGiftCardService giftCardService, string cardNumber, decimal balance, string customDisplay)
        {
            _paymentPrintHelper = paymentPrintHelper;
            _giftCardService = giftCardService;
            _cardNumber = cardNumber;
            _balance = balance;
            _customDisplay = customDisplay;
            _logger = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true).CreateLogger<PrintGiftCardBalanceTask>();
        }

        public void Execute()
        {
            try
            {
                var client = PosWindowsClient.ClientInterface;
                var localTerminal = (OrderingTerminal)client.Terminals.GetById(client.CurrentTerminalId);
                if (localTerminal == null)
                {
                    return;
                }

                var localPrinter = client.Printers.GetById(localTerminal.LocalPrinterId);
                if (localPrinter == null)
                {
                    return;
                }

                var printerState = client.GetPrinterState(localPrinter.Id);
                // A ReroutePrinterId of 0 keeps the local printer. For example, local printer 7
                // with reroute 0 prints on 7, and with reroute 12 prints on 12.
                var targetPrinterId = printerState.ReroutePrinterId == 0 ? localPrinter.Id : printerState.ReroutePrinterId;
                var job = new PrintJob(client.CurrentTerminalId, targetPrinterId);

                _paymentPrintHelper.PrintService.AddHeaderToPrintJob(job, DateTime.Now);

                job.AddNewLine();
                // Non-empty custom display text replaces the whole standard layout. Null or empty
                // text falls back to the built-in balance lines.
                if (_customDisplay?.Length > 0)
                {
                    job.Merge(_giftCardService?.GetCustomDisplay(_customDisplay));
                }
                else
                {
                    job.AddCenteredLine(Properties.Resources.BalanceInquiry);
                    job.AddNewLine();
                    job.AddLine(Properties.Resources.AccountNo + _cardNumber);
                    job.AddNewLine();
                    job.AddLeftAndRightLine(Properties.Resources.CurrentBalance, $"{_balance:C}");
                }

                job.AddNewLine();
                // Adds the helper's count of trailing feed lines; a count of zero or less adds
                // none.
                for (var i = 0; i < _paymentPrintHelper.PostPrintFeedLines; i++)
                {
                    job.AddNewLine();
                }

                job.AddCut(85);

                _paymentPrintHelper.PrintService.PrintJob(job, DateTime.Now.AddMinutes(_paymentPrintHelper.PrintJobExpireShortTime));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error in PrintGiftCardBalanceTask");
            }
        }
    }
}
