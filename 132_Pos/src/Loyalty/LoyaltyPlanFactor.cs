using Syrator.Foundation;
using Syrator.Settings.Common;
using System;

namespace Pos.Loyalty
{
    /// <summary>
    /// Describes the resulting factor value that should be applied to a LoyaltyPlan award once the LoyaltyPlan threshold is reached
    /// </summary>
    [Serializable]
    public class LoyaltyPlanFactor : ISerialize, IXmlSerialize, IUniqueKeyInt32
    {
        /// <summary>
        /// Gets or sets the loyalty factor to be applied once the LoyaltyPlan threshold is reached. Use a value of 0 if existing factor is to be used.
        /// </summary>
        [XmlSerializeDefault("0")]
        public decimal Factor { get; set; }

        /// <summary>
        /// Gets or sets the LoyaltyPlanFactor id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the LoyaltyPlan threshold to complete to activate this LoyaltyPlanFactor.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int Threshold { get; set; }

        #region Serialization
        /// <summary>
        /// The binary order is Id, Factor, Threshold, unlike the property declaration order.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            Factor = reader.ReadDecimal();
            Threshold = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteDecimal(Factor);
            writer.WriteInt32(Threshold);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            // Missing XML elements reset Factor and Threshold to 0 rather than keeping current
            // values, which matches the XML defaults written below.
            Factor = reader.ReadDecimal("Factor", default(decimal));
            Threshold = reader.ReadInt32("Threshold", 0);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            // The default argument lets the writer omit zero values, and Read restores them as 0.
            writer.WriteDecimal("Factor", Factor, default(decimal));
            writer.WriteInt32("Threshold", Threshold, 0);
        }
        #endregion
    }
}
