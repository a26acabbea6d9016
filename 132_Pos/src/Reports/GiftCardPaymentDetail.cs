using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    /// <summary>
    /// Represents individual sales made with Gift Cards
    /// </summary>
    public class GiftCardPaymentDetail : ISerialize
    {
        /// <summary>
        /// Name of the Syrator location where the sale occurred
        /// </summary>
        [SerializeNull]
        public string LocationName { get; set; }

        #region Order

        /// <summary>
        /// DateTime that the Gift Card payment occurred on in a Syrator order
        /// </summary>
        public DateTime PaymentTime { get; set; }

        /// <summary>
        /// Order number of the Syrator order that the Gift Card was used on
        /// </summary>
        public long OrderId { get; set; }

        #endregion Order

        #region Gift Card

        /// <summary>
        /// Authorization code for the Gift Card transaction
        /// </summary>
        public string AuthCode { get; set; }

        /// <summary>
        /// CardNumber of the Gift Card used
        /// </summary>
        public string CardNumber { get; set; }

        /// <summary>
        /// Amount of the payment authorization
        /// </summary>
        public decimal AuthorizedAmount { get; set; }

        #endregion Gift Card

        /// <summary>
        /// Total amount of the Syrator order that the Gift Card was used on
        /// </summary>
        public decimal OrderTotal { get; set; }

        /// <summary>
        /// Order is LocationName, PaymentTime, OrderId, AuthCode, CardNumber, AuthorizedAmount,
        /// OrderTotal. Only LocationName is null-aware.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            LocationName = reader.ReadStringNull();
            PaymentTime = reader.ReadDateTime();
            OrderId = reader.ReadInt64();
            AuthCode = reader.ReadString();
            CardNumber = reader.ReadString();
            AuthorizedAmount = reader.ReadDecimal();
            OrderTotal = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(LocationName);
            writer.WriteDateTime(PaymentTime);
            writer.WriteInt64(OrderId);
            writer.WriteString(AuthCode);
            writer.WriteString(CardNumber);
            writer.WriteDecimal(AuthorizedAmount);
            writer.WriteDecimal(OrderTotal);
        }
    }

    [XmlSerializeIgnore]
    public sealed class GiftCardPaymentDetails : List<GiftCardPaymentDetail>, ISerialize
    {
        /// <summary>
        /// Count prefix, then each payment object; the list is presized to the count.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                var giftCardPaymentDetail = reader.ReadObject<GiftCardPaymentDetail>();
                base.Add(giftCardPaymentDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var giftCardPaymentDetail in this)
            {
                writer.WriteObject(giftCardPaymentDetail);
            }
        }
    }
}
