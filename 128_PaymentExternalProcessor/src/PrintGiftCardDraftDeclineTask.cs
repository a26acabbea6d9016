using Payment.Common;
using Pos.State;
using Pos.Windows;
using Syrator.Credit;

namespace Payment.ExternalProcessor
{
    /// <summary>
    /// Prints a declined gift card's voucher: the credit decline voucher with the masked gift card number.
    /// </summary>
    internal class PrintGiftCardDraftDeclineTask
    {
        private readonly PrintCreditDraftDeclineTask _task;

        internal PrintGiftCardDraftDeclineTask(IPaymentPrintHelper paymentPrintHelper, string cardNumber, ClientInterface clientInterface, string message, Order order, int tenderId)
        {
            _task = new PrintCreditDraftDeclineTask(paymentPrintHelper, order, message, tenderId, CardHelper.MaskGiftCardNumber(cardNumber), null);
        }

        internal void Execute()
        {
            _task.Execute();
        }
    }
}
