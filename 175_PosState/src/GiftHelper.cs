/*
 * Builds gift card values from orders and payments: an invoice number derived from the order id,
 * and a transaction info object that prefers values from an optional payment detail over those on
 * the payment itself.
 */
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Credit;
using Pos.State.Ordering;
using Pos.Ordering;

namespace Pos.State
{
    public class GiftHelper
    {

        public static string GetInvoiceNumber(Order order, bool includeBusinessDate)
        {
            // The flag picks which OrderIdHelper form of the order id is turned into text.
            if (includeBusinessDate)
                return OrderIdHelper.GetNoLocation(order.Id).ToString();

            return OrderIdHelper.GetShort(order.Id).ToString();
        }

        public static GiftCardTransactionInfo GetTransactionInfo(GiftCardPayment payment,
            GiftCardPaymentDetail paymentDetail = null)
        {
            // The authorization and reference numbers come from the detail only when it is passed
            // and its value is not null. The card number is kept only in masked form.
            GiftCardTransactionInfo info = new GiftCardTransactionInfo
            {
                AuthorizationCode = paymentDetail?.AuthorizationCode ?? payment.AuthorizationCode,
                Cvv = payment.Cvv,
                ExpirationDate = payment.ExpirationDate,
                MaskedCardNumber = CardHelper.MaskGiftCardNumber(payment.CardNumber),
                ReferenceNumber = paymentDetail?.ReferenceNumber ?? payment.ReferenceNumber,
                SecurityCode = payment.SecurityCode
            };

            var nvps = paymentDetail?.AdditionalData ?? payment.AdditionalData;
            // Additional data is copied only when present, and ToDictionary throws if two entries
            // share a name.
            if (!nvps.IsNullOrEmpty())
            {
                info.AdditionalData.AddRange(nvps.ToDictionary(i => i.Name, i => i.Value));
            }

            return info;
        }
    }
}
