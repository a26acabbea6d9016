/*
 * Holds one loyalty discount, made of an amount, an optional external account string and a reward
 * id, and reads and writes it in binary and XML form. The binary form carries no field names, so
 * ISerialize.Read must take the fields in the same order that Write emits them: amount, account,
 * reward id.
 */
using Syrator.Foundation;

namespace Pos.Loyalty
{
    /// <summary>
    /// Represents loyalty discounts.
    /// </summary>
    public class LoyaltyDiscount : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Gets or sets the loyalty discount amount.
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Gets or sets external loyalty account.
        /// </summary>
        public string ExternalLoyaltyAccount { get; set; }

        /// <summary>
        /// Gets or sets loyalty reward id.
        /// </summary>
        public int LoyaltyRewardId { get; set; }

        #region Serialization
        void ISerialize.Read(IReader reader)
        {
            Amount = reader.ReadDecimal();
            // The account uses the Null-suffixed string calls here and in Write; changing only one
            // side would put the stream out of step.
            ExternalLoyaltyAccount = reader.ReadStringNull();
            LoyaltyRewardId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(Amount);
            writer.WriteStringNull(ExternalLoyaltyAccount);
            writer.WriteInt32(LoyaltyRewardId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each XML read passes the property's current value as the default argument, so
            // wherever the reader falls back to that argument, the property keeps its existing
            // value.
            Amount = reader.ReadDecimal("Amount", Amount);
            ExternalLoyaltyAccount = reader.ReadString("ExternalLoyaltyAccount", ExternalLoyaltyAccount);
            LoyaltyRewardId = reader.ReadInt32("LoyaltyRewardId", LoyaltyRewardId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteDecimal("Amount", Amount);
            writer.WriteString("ExternalLoyaltyAccount", ExternalLoyaltyAccount);
            writer.WriteInt32("LoyaltyRewardId", LoyaltyRewardId);
        }
        #endregion
    }
}
