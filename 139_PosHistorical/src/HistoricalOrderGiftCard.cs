/*
 * A gift card sold on an order, adding the account and authorization data, the sales figures and
 * its own promotions to the shared entry fields. HistoricalOrder sums these promotions in
 * GiftCardTotal and GiftCardPromotions. Serialization appends the gift card's fields after the
 * base entry fields.
 */
using System;
using Syrator;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderGiftCard : HistoricalOrderEntry
    {
        [SerializeNull]
        public string AccountNumber { get; set; }
        [SerializeNull]
        public string AuthCode { get; set; }
        public decimal GrossSalesAdj { get; set; }
        public decimal GrossSales { get; set; }
        public decimal NetSales { get; set; }
        public DateTime OrderTime { get; set; }
        public HistoricalOrderItemPromotions Promotions { get; set; }


        #region Constructor(s)
        public HistoricalOrderGiftCard()
        {
            // Created here so GetValueOfPromotions and the order's gift card totals can iterate
            // without a null check.
            Promotions = new HistoricalOrderItemPromotions();
        }
        #endregion

        /// <summary>
        /// Sum of this card's promotion amounts, giving 0 when there are none; for a card with
        /// promotions of 5 and 2 it returns 7.
        /// </summary>
        public decimal GetValueOfPromotions()
        {
            var promoAmount = 0.0M;
            foreach (var promo in Promotions)
            {
                promoAmount += promo.Amount;
            }
            return promoAmount;
        }

        #region ISerialize

        /// <summary>
        /// base.Read must come first because the base fields come first in the stream; Promotions
        /// is replaced by the list read last.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            AccountNumber = reader.ReadStringNull();
            AuthCode = reader.ReadStringNull();
            GrossSalesAdj = reader.ReadDecimal();
            GrossSales = reader.ReadDecimal();
            NetSales = reader.ReadDecimal();
            OrderTime = reader.ReadDateTime();
            Promotions = reader.ReadObject<HistoricalOrderItemPromotions>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(AccountNumber);
            writer.WriteStringNull(AuthCode);
            writer.WriteDecimal(GrossSalesAdj);
            writer.WriteDecimal(GrossSales);
            writer.WriteDecimal(NetSales);
            writer.WriteDateTime(OrderTime);
            writer.WriteObject(Promotions);
        }

        #endregion ISerialize
    }
}
