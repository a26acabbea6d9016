/*
 * Declares the gift card operations offered to ordering code: issue, reload, cash out, refund,
 * adjust, balance query, tender, deposit removal and voids. It also exposes flags for whether the
 * processor is configured and initialized. Money-moving calls return a GiftCardResult, while
 * Tender and both Void overloads return only a bool.
 */
using Syrator.Credit;
using Pos;
using Pos.State;
using Pos.State.Ordering;
using System.Windows;
using GiftProcessorOptions = Syrator.Credit.GiftProcessorOptions;

namespace Payment.Common
{
    public interface IGiftCardService
    {
        bool IsProcessorInitialized { get; }
        bool IsProcessorConfigured { get; }
        GiftCardResult Adjust(GiftCardPayment payment, decimal amount, Order order, IPaymentPrintHelper paymentPrintHelper);

        GiftCardResult CashOut(GiftCard card, decimal amount, Order order);

        /// <summary>
        /// Success comes back as a bool, with the balance and any custom display text in out
        /// parameters. PrintGiftCardBalanceTask passes that text to GetCustomDisplay to build its
        /// print body.
        /// </summary>
        bool GetBalance(GiftCard card, out decimal balance, out string customDisplay);

        PrintJob GetCustomDisplay(string customDisplay);

        PrintJob GetCustomReceiptFooter(Order order);

        string GetTranslatedCardNumber(GiftCard giftCard);

        bool HasProcessorOption(GiftProcessorOptions giftProcessorOptions);
        void Initialize();

        GiftCardResult Issue(GiftCard card, decimal amount, Order order, bool reportTransactionSuccess);

        GiftCardResult Refund(GiftCard card, decimal amount, Order order);

        GiftCardResult Reload(GiftCard card, decimal amount, Order order, bool reportTransactionSuccess);

        IPayment RemoveDeposit(Order order, decimal paymentAmount, Tender tender, GiftCardPayment giftCardPayment, int tillNumber, Pos.Windows.ClientInterface client);

        bool Tender(Order order, Tender tender, GiftCard giftCard, decimal paymentAmount, decimal tipAmount, int tillNumber, IPrinterHelper printerHelper, IPaymentPrintHelper paymentPrintHelper);

        bool Void(GiftCardPayment payment, Order order, int tillNumber);

        /// <summary>
        /// This overload voids an OrderGiftCard rather than a payment and takes no till number.
        /// </summary>
        bool Void(OrderGiftCard orderGiftCard, Order order);
    }
}
