/*
 * Pairs a loyalty plan id with a decimal value and serialises them in binary only: the class
 * implements just ISerialize and is marked XmlSerializeIgnore.
 */
using Syrator.Foundation;
using System;

namespace Pos.Loyalty
{
    [Serializable]
    [XmlSerializeIgnore]
    public class LoyaltyPlanActivity : ISerialize
    {
        #region Properties
        public int LoyaltyPlanId { get; set; }

        public decimal Value { get; set; }
        #endregion

        #region Contructors
        public LoyaltyPlanActivity()
        {
        }

        public LoyaltyPlanActivity(int loyaltyPlanId, decimal value)
        {
            LoyaltyPlanId = loyaltyPlanId;
            Value = value;
        }
        #endregion

        #region Serialization
        void ISerialize.Read(IReader reader)
        {
            // The id is read before the value, in the order Write uses, because the stream carries
            // no field names.
            LoyaltyPlanId = reader.ReadInt32();
            Value = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(LoyaltyPlanId);
            writer.WriteDecimal(Value);
        }
        #endregion
    }
}
