/*
 * Upgrades gift card payments stored at format version 31.2 or below. The older layout is read in
 * full and rebuilt as the current Pos.State.Ordering.GiftCardPayment, which is handed back instead
 * of a normal read.
 */
using System.Linq;
using Syrator.Foundation;
using Syrator.Foundation.Serialization.Xml;

namespace Pos.State.Persistence.Conversion.V22
{
    internal class GiftCardPaymentIntercept : StateSerializationIntercept
    {
        internal GiftCardPaymentIntercept()
            : base(typeof(Pos.State.Ordering.GiftCardPayment), (decimal)31.2, XmlSerializationInterceptTypes.BeforeRead)
        {
        }

        protected internal override bool OnBeforeRead(Syrator.Foundation.IXmlReader reader, out object readObject)
        {
            // The old layout is read first. Its authorization code, reference number and process
            // time also come from its first detail, like the three values noted below.
            var giftCardPayment = reader.ReadObject<GiftCardPayment>();
            var firstDetail = giftCardPayment.Details.FirstOrDefault();

            // Till, payment time and employee come only from the first detail, so data on any
            // other details is lost. With no details, these three keep their default values.
            readObject = new Pos.State.Ordering.GiftCardPayment(
                giftCardPayment.Id,
                giftCardPayment.TenderId,
                giftCardPayment.Details.Select(d => d.TillNumber).FirstOrDefault(),
                giftCardPayment.Amount,
                giftCardPayment.TipAmount,
                giftCardPayment.AuthorizationCode,
                giftCardPayment.ReferenceNumber,
                giftCardPayment.BusinessDate,
                giftCardPayment.Details.Select(d => d.PaymentTime).FirstOrDefault(),
                giftCardPayment.CardNumber,
                giftCardPayment.BalanceRemaining,
                giftCardPayment.Details.Select(d => d.EmployeeId).FirstOrDefault(),
                giftCardPayment.AccountType,
                giftCardPayment.CardPresent,
                giftCardPayment.ProcessTime,
                giftCardPayment.AdditionalData,
                giftCardPayment.Cvv,
                giftCardPayment.ExpirationDate,
                giftCardPayment.SecurityCode,
                giftCardPayment.Source
                );

            // Returning true with readObject set is what sets this hook apart from the base
            // default of false and null.
            return true;
        }
    }
}
