using System.Windows;
using Pos;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Windows.Interfaces;

namespace Payment
{
    /// <summary>
    /// The register's payment entry points that PaymentServiceRedirector sends to the payment
    /// device, the gift card processor or the pay-at-table provider, whichever the location uses.
    /// </summary>
    public interface IPaymentServiceRedirector
    {
        bool AdjustPayment(ref decimal amount, ref decimal tip, IPayment payment, Order order, Tender tender, out string referenceNumber, out short terminalTransactionNumber, out AdjustPaymentInfo additionalInfo);

        bool CanCancelOrder(Order order);

        bool CheckForDonationRoundUp(Order order);

        bool CheckGiftCardBalance(Order order, BalanceDisplayType balanceDisplayType);

        bool GiftCardVoid(Order order, OrderGiftCard giftCard);

        int OrderGiftCard(Order order, Item item, GiftCard card, decimal amount, sbyte person);

        bool? PaymentDeviceButtonBehavior(Order order, Till till, decimal? amount, string parametersText, out PaymentMethod? selectedPaymentMethod);

        bool ProcessGiftCardRefund(Order order, Tender tender, int tillNumber, Window parentWindow);

        bool RefundThroughPaymentDevice(Order order, int tillNumber, Window parentWindow);

        bool VoidPayment(Order order, Tender tender, IPayment payment, int tillNumber);

        bool GiftCardSale(Tender tender, Order order, IOrderingMainView orderingMainView, decimal amount, string giftCardTrack2Data, decimal calculatedPaymentAmount, int tillNumber);
    }
}
