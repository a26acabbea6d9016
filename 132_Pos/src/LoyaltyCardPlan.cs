using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Object to store Loyalty plan data for cards.
    /// </summary>
    [Serializable]
    public class LoyaltyCardPlan : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        #region Properties
        /// <summary> Gets or sets the LoyaltyCardPlan ID. </summary>
        /// <value> The LoyaltyCardPlan identifier. </value>
        public int Id { get; set; }

        /// <summary> Gets or sets the LoyaltyPlanID. </summary>
        /// <value> The LoyaltyCardPlan's associated LoyaltyPlan identifier. </value>
        public int LoyaltyPlanId { get; set; }

        /// <summary> Gets or sets the NewCardValue. </summary>
        /// <value> The new card's LoyaltyCardPlan value. </value> 
        [XmlSerializeDefault("0")]
        public decimal NewCardValue { get; set; }
        #endregion




        #region ISerialize Implementation
        /// <summary>
        /// ISerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides sequential deserialization of values written by 'ISerialize.Write'.</param>
        void ISerialize.Read(IReader reader)
        {
            // The fields are stored in this fixed order, and Write must use the same order.
            Id = reader.ReadInt32();
            LoyaltyPlanId = reader.ReadInt32();
            NewCardValue = reader.ReadDecimal();
        }

        /// <summary>
        /// ISerialize.Write implementation. Keep in sync with Read implementation.
        /// </summary>
        /// <param name="writer">Provides sequential serialization of the values of a 'LoyaltyCardPlan' object.</param>
        void ISerialize.Write(IWriter writer)
        {
            // Keep the order and the types the same as Read, since the binary form has no field
            // names.
            writer.WriteInt32(Id);
            writer.WriteInt32(LoyaltyPlanId);
            writer.WriteDecimal(NewCardValue);
        }

        /// <summary>
        /// IXmlSerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides raw Xml access for deserialization.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            LoyaltyPlanId = reader.ReadInt32("LoyaltyPlanId", LoyaltyPlanId);
            // A missing NewCardValue means zero, the same default Write leaves out.
            NewCardValue = reader.ReadDecimal("NewCardValue", 0);
        }

        /// <summary>
        /// IXmlSerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides raw Xml access for serialization.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteInt32("LoyaltyPlanId", LoyaltyPlanId);
            // A value of zero is not written, because Read assumes zero when the element is
            // missing.
            writer.WriteDecimal("NewCardValue", NewCardValue, 0);
        }
        #endregion
    }
}
