/*
 * Pairs a plan id with a granted value. LoyaltyActivitySummary sums these per plan for its
 * GrantedValueForOrder string. The list type writes a count and then each grant in binary, and
 * uses "LoyaltyPlanGrant" item elements in XML.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Loyalty
{
    [Serializable]
    public class LoyaltyPlanGrant : ISerialize, IXmlSerialize
    {
        public Int32 PlanId { get; set; }
        public decimal Value { get; set; }

        #region ISerialize Members

        /// <summary>
        /// The binary layout is PlanId then Value, matching Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            PlanId = reader.ReadInt32();
            Value = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(PlanId);
            writer.WriteDecimal(Value);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            PlanId = reader.ReadInt32("PlanId", PlanId);
            Value = reader.ReadDecimal("Value", Value);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("PlanId", PlanId);
            writer.WriteDecimal("Value", Value);
        }
        #endregion
    }

    [Serializable]
    public class LoyaltyPlanGrants : List<LoyaltyPlanGrant>, ISerialize, IXmlSerialize
    {
        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes the list. A count below the current Count, or a negative count, throws.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                Add(reader.ReadObject<LoyaltyPlanGrant>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (LoyaltyPlanGrant obj in this)
            {
                writer.WriteObject(obj);
            }
        }

        #endregion

        #region IXmlSerialize
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Appends each "LoyaltyPlanGrant" element to this list.
            reader.ReadObjectListItems("LoyaltyPlanGrant", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("LoyaltyPlanGrant", this);
        }
        #endregion
    }
}
