using System;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec2.Client;
using Pos.State;
using Fenletec.PosLib.Common.Models;

namespace Pos.Loyalty.Fenletec2
{
    /// <summary>
    /// Exposes the client so payment code can reuse the same connection.
    /// </summary>
    public interface IFenletec2PaymentProvider
    {
        IFenletec2Client Fenletec2Client { get; }

        /// <summary>
        /// Builds the payment/create request for LoyaltyCreditProvider_PostPayment
        /// </summary>
        /// <param name="order">Order</param>
        /// <param name="paymentType">Type of payment</param>
        /// <param name="qrCode">Fenletec's qr code pbtained from Fenletec mobile app</param>
        /// <param name="tipAmount">Tip amount</param>
        PaymentCreateRequest CreatePostPaymentRequest(Order order, string paymentType, string qrCode, decimal tipAmount);

        /// <summary>
        /// Used to lookup accounts
        /// </summary>
        /// <param name="order">Order</param>
        /// <param name="accountInfo">Account number/phone/email scanned</param>
        /// <param name="showMessage">If true shows message, else No need to show message</param>
        bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage = true);
    }
}
