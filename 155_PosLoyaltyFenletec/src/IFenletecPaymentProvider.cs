/*
 * Exposes the client, a customer lookup for an order, and a builder of PostPaymentRequest from an
 * order, payment type, QR code and tip.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec.Client;
using Pos.State;

namespace Pos.Loyalty.Fenletec
{
    public interface IFenletecPaymentProvider
    {
        IFenletecClient FenletecClient { get; }

        bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage = true);

        PostPaymentRequest CreatePostPaymentRequest(Order order, string paymentType, string qrCode, decimal tipAmount);
    }
}
