using System;
using Syrator;
using Syrator.Credit;
using Pos.Auditing;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Payment.Common;

namespace Payment.ExternalProcessor
{
    /// <summary>
    /// Reverses a gift card payment at the processor: its amount and tip go back onto the card as a
    /// refund, audited as a voided sale. Processor errors are audited and rethrown.
    /// </summary>
    internal class VoidPaymentTask
    {
        private readonly ConnectionProperties _connectionProperties;
        private readonly IGiftCardHelper _giftCardHelper;
        private readonly Order _order;
        private readonly GiftCardPayment _payment;
        private readonly IProcessGiftCards _processor;
        private readonly int _tillNumber;
        private ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        internal VoidPaymentTask(GiftCardPayment payment, Order order, IProcessGiftCards processor, ConnectionProperties connectionProperties, int tillNumber, IGiftCardHelper giftCardHelper)
        {
            _payment = payment;
            _order = order;
            _processor = processor;
            _connectionProperties = connectionProperties;
            _tillNumber = tillNumber;
            _giftCardHelper = giftCardHelper;
        }

        internal void Execute()
        {
            var giftCard = new GiftCard(_payment.CardNumber, _payment.ExpirationDate, null, null, _payment.Cvv, _payment.SecurityCode);
            var invoiceNumber = _giftCardHelper?.GetInvoiceNumber(_order, _processor);
            var transactionInfo = new GiftCardTransactionInfo { Cvv = giftCard.CVVData, ExpirationDate = giftCard.Expiration, SecurityCode = giftCard.SecurityCode };
            _giftCardHelper?.SetTransactionInfo(transactionInfo, _processor, null, _payment.AccountType);
            var amount = _payment.Amount + _payment.TipAmount;
            var audit = _giftCardHelper?.CreateAudit(_order, _payment.CardNumber, _payment.AccountType, GiftCardAuditEventType.VoidSale, amount, transactionInfo, _payment.CardPresent);

            decimal approvedAmount = 0;
            try
            {
                // Refunds go to the processors negative, as AdjustTask sends them; they negate it.
                _processor?.Refund(_payment.AccountType, _connectionProperties, ClientInterface.BusinessDate, invoiceNumber, -amount, giftCard, transactionInfo, out approvedAmount);
            }
            catch (Exception ex)
            {
                _giftCardHelper?.FinalizeAudit(audit, null, ex);
                if ((ex is CardProcessorCommunicationException || ex is GiftCardException) && transactionInfo.TerminalTransactionNumber != 0)
                {
                    ClientInterface.ReportCardTransactionProcessed(false, false, _payment.AccountType, transactionInfo.TerminalTransactionNumber);
                }

                throw;
            }

            if (audit != null)
            {
                audit.ApprovedAmount = approvedAmount;
            }

            _giftCardHelper?.FinalizeAudit(audit, transactionInfo);
            if (transactionInfo.TerminalTransactionNumber != 0)
            {
                ClientInterface.ReportCardTransactionProcessed(true, false, _payment.AccountType, transactionInfo.TerminalTransactionNumber);
            }
        }
    }
}
