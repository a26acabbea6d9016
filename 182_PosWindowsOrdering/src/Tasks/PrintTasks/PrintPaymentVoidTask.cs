/*
 * Prints a void slip for one payment on the current terminal's local printer, or on the printer
 * that one is rerouted to. Execute looks up the terminal, printer and tender, and returns without
 * printing if any of them is missing. GenerateData then fills the account number, cardholder name
 * and sale/refund label from the payment's concrete type. Execute reads those fields while it lays
 * out the header, order and employee lines, tender block and void amount. The finished job is
 * repeated for the configured number of draft copies and submitted with a short expiry.
 */
using System.Linq;
using Syrator.Credit;
using Payment;
using Payment.Common;
using Pos.Clients;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Ordering.Payments.PaymentDetails;
using Pos.Windows.Common.Resources;
using Pos.Windows.Ordering.Printing;

namespace Pos.Windows.Ordering.Tasks.PrintTasks
{
    public class PrintPaymentVoidTask
    {
        
        /// <summary>
        /// These three fields are set only by GenerateData and are null until Execute reaches that
        /// call.
        /// </summary>
        private string _accountNumber;
        private readonly decimal _amount;
        private string _cardholderName;
        private readonly IClientInterface _clientInterface;
        private readonly Order _order;
        private readonly IPayment _payment;
        private string _refundSaleName;

        public PrintPaymentVoidTask(IClientInterface clientInterface, Order order, IPayment payment, decimal amount)
        {
            _amount = amount;
            _clientInterface = clientInterface;
            _order = order;
            _payment = payment;
        }

        public void Execute()
        {
            ILocationSettings settings = _clientInterface.Settings;
            // The terminal must be an OrderingTerminal. A null lookup passes through the cast and
            // ends the print, but any other terminal type throws.
            OrderingTerminal terminal = (OrderingTerminal) settings.Terminals.GetById(_clientInterface.CurrentTerminalId);
            if (terminal == null)
                return;

            Printer printer = settings.Printers.GetById(terminal.LocalPrinterId);
            if (printer == null)
                return;

            Tender tender = settings.Tenders.GetById(_payment.TenderId);

            if (tender == null)
                return;

            // Throws NotSupportedException for any tender type outside the five handled cases, so
            // nothing is printed for those.
            GenerateData(tender);

            PrinterState printerState = _clientInterface.State.GetPrinterState(printer.Id);                        
            // A reroute id of 0 means no reroute. For example, printer 3 with ReroutePrinterId 0
            // prints on 3, and with ReroutePrinterId 7 prints on 7.
            int reroutePrinterId = (printerState.ReroutePrinterId == 0) ? printer.Id : printerState.ReroutePrinterId;

            var printJob = new PrintJob(_clientInterface.CurrentTerminalId, reroutePrinterId);

            OrderingPrintHelper.ServiceInstance.AddHeaderToPrintJob(printJob, _order.OpenTime.ToLocalTime());

            printJob.AddLine(string.Format(ReportContent.ReceiptOrderId, _order.GetIdFormatted(_clientInterface.GroupSettings)));
            if (settings.Options.Printing.Receipt.PrintOrderName)
            {
                OrderingPrintHelper.AddOrderNameToPrintJob(printJob, _order);
            }

            if (settings.Options.Printing.Credit.ShowEmployeeName)
            {
                // An owner id of 0 suppresses the owner line. An owner with no employee record
                // still gets the label, with an empty name.
                if (_order.OwnerId != 0)
                {
                    Employee orderOwner = settings.Employees.GetById(_order.OwnerId);
                    printJob.AddLine(string.Format(ReportContent.ReceiptEmployee, orderOwner?.DisplayName ?? string.Empty));
                }

                int firstEmployeeId = _payment.GetFirstEmployeeId();
                
                // The processed-by line appears only when someone other than the owner took the
                // payment. With owner 12 and first employee 15 both lines print; with first
                // employee 12 only the owner line prints.
                if (firstEmployeeId != 0 && firstEmployeeId != _order.OwnerId)
                {
                    Employee firstEmployee = settings.Employees.GetById(firstEmployeeId);                    
                    printJob.AddLine(string.Format(ReportContent.ReceiptProcessedBy, firstEmployee?.DisplayName ?? string.Empty));
                }
            }

            printJob.AddNewLine();

            // These two conditions overlap. A house account prints the tender name and the
            // sale/refund line, a tip-allowing tender prints the name and account only, and any
            // other tender prints the sale/refund line without a name.
            if (tender.AllowTips || tender.Type == TenderType.HouseAccount)
            {
                printJob.AddLine(tender.Name);
            }

            if (!tender.AllowTips || tender.Type == TenderType.HouseAccount)
            {
                // The label comes from GenerateData, and "C" formats the amount in the current
                // culture's currency.
                printJob.AddLeftAndRightLine(_refundSaleName, _amount.ToString("C"));

                printJob.AddLine(_accountNumber);
                if (settings.Options.Printing.Credit.ShowCardholderName && !string.IsNullOrEmpty(_cardholderName))
                {
                    printJob.AddLine(_cardholderName);
                }
            }
            else // tips allowed
            {
                printJob.AddLine(_accountNumber);
                if (settings.Options.Printing.Credit.ShowCardholderName && !string.IsNullOrEmpty(_cardholderName))
                {
                    printJob.AddLine(_cardholderName);
                }
            }
            printJob.AddNewLine();
            printJob.AddNewLine();

            printJob.AddLeftAndRightLine(ReportContent.ReceiptVoidAmount, _amount.ToString("C"));

            for (int i = 0; i < 6; i++)
            {
                printJob.AddNewLine();
            }

            printJob.AddCut();

            // The same job object is repeated DraftCopies times. A count of 0 prints nothing, and
            // a negative count makes Enumerable.Repeat throw. The expiry is now plus
            // PrintJobExpireShortTime minutes.
            OrderingPrintHelper.PrintJobs(Enumerable.Repeat(printJob, settings.Options.Printing.Credit.DraftCopies), System.DateTime.Now.AddMinutes(OrderingPrintHelper.PrintJobExpireShortTime));
        }

        /// <summary>
        /// Each case casts the payment to the class that matches the tender type, so a payment
        /// whose class does not match its tender throws InvalidCastException.
        /// </summary>
        private void GenerateData(Tender tender)
        {
            switch (tender.Type)
            {
                case TenderType.CreditCard:
                    var creditCardPayment = (CreditCardPayment) _payment;

                    _accountNumber = creditCardPayment.MaskedCardNumber;
                    _cardholderName = creditCardPayment.CardHolderName;
                    _refundSaleName = GetReportContentForRefund(creditCardPayment);
                    break;

                case TenderType.Debit:
                    var debitPayment = (DebitPayment) _payment;

                    _accountNumber = debitPayment.MaskedCardNumber;
                    _cardholderName = debitPayment.CardHolderName;
                    _refundSaleName = _order.Refund ? ReportContent.DebitRefund : ReportContent.DebitSale;
                    break;

                case TenderType.GiftCard:
                    var giftCardPayment = (GiftCardPayment) _payment;

                    // The gift card number is masked here, whereas the other card types already
                    // supply a masked number.
                    _accountNumber = CardHelper.MaskGiftCardNumber(giftCardPayment.CardNumber);
                    _cardholderName = null;
                    _refundSaleName = _order.Refund ? ReportContent.GiftCardRefund : ReportContent.GiftCardSale;
                    break;

                case TenderType.HouseAccount:
                    var houseAccountPayment = (HouseAccountPayment) _payment;

                    // The house account number is inserted through a format string and is not
                    // masked.
                    _accountNumber = string.Format(ReportContent.ReceiptAccount, houseAccountPayment.AccountNumber);
                    _cardholderName = null;
                    _refundSaleName = _order.Refund ? ReportContent.Refund : ReportContent.Sale;
                    break;

                case TenderType.Ebt:
                    var ebtCardPayment = (EbtCardPayment) _payment;

                    _accountNumber = ebtCardPayment.MaskedCardNumber;
                    _cardholderName = ebtCardPayment.CardHolderName;
                    _refundSaleName = _order.Refund ? ReportContent.EbtRefund : ReportContent.EbtSale;
                    break;

                default:
                    throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Only credit cards also check the payment's additional data for an IsRefund flag. A
        /// missing or unparsable value leaves isRefund false, so an order with Refund false and
        /// flag "True" still prints CreditRefund.
        /// </summary>
        private string GetReportContentForRefund(CreditCardPayment creditCardPayment)
        {
            bool.TryParse(creditCardPayment?.AdditionalData?.GetValue(PaymentDeviceField.IsRefund.ToString()), out var isRefund);
            var isRefundVersion = _order.Refund || isRefund;

            if (!isRefundVersion)
                return ReportContent.CreditSale;
            return ReportContent.CreditRefund;
        }
    }
}
