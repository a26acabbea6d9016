/*
 * Pairs an original order promotion id with its repeated counterpart and a nested item-details
 * object, and serializes all three in both binary and XML form. The binary form carries no field
 * names, so Read must consume exactly what Write emits: two Int32 values, then the nested object.
 */
using System;
using Syrator.Foundation;

namespace Pos.State.Events.Data
{
    /// <summary />
    public class RepeatComboDetail : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// OriginalOrderPromotionId
        /// </summary>
        public Int32 OriginalOrderPromotionId { get; set; }

        /// <summary>
        /// RepeatedOrderPromotionId
        /// </summary>
        public Int32 RepeatedOrderPromotionId { get; set; }

        /// <summary />
        public Pos.State.Data.RepeatComboItemDetails RepeatCombosItemDetails { get; set; }

        /// <summary />
        public RepeatComboDetail()
        {
            // Gives a new instance a details object before any read or write touches it.
            RepeatCombosItemDetails = new Pos.State.Data.RepeatComboItemDetails();
        }

        #region Serialization Methods
        /// <summary />
        void ISerialize.Read(IReader reader)
        {
            // Field order must match ISerialize.Write exactly, or the ids and nested object would
            // be read from the wrong positions.
            OriginalOrderPromotionId = reader.ReadInt32();
            RepeatedOrderPromotionId = reader.ReadInt32();
            this.RepeatCombosItemDetails = reader.ReadObject<Pos.State.Data.RepeatComboItemDetails>();
        }

        /// <summary />
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(OriginalOrderPromotionId);
            writer.WriteInt32(RepeatedOrderPromotionId);
            writer.WriteObject(this.RepeatCombosItemDetails);
        }

        /// <summary />
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each XML read passes the element name and the current value together.
            OriginalOrderPromotionId = reader.ReadInt32(nameof(OriginalOrderPromotionId), OriginalOrderPromotionId);
            RepeatedOrderPromotionId = reader.ReadInt32(nameof(RepeatedOrderPromotionId), RepeatedOrderPromotionId);
            this.RepeatCombosItemDetails = reader.ReadObject<Pos.State.Data.RepeatComboItemDetails>(nameof(RepeatCombosItemDetails), this.RepeatCombosItemDetails);
        }

        /// <summary />
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // Element names come from nameof, so renaming a property changes the XML element and
            // stops older XML from reading back under the new name.
            writer.WriteInt32(nameof(OriginalOrderPromotionId), OriginalOrderPromotionId);
            writer.WriteInt32(nameof(RepeatedOrderPromotionId), RepeatedOrderPromotionId);
            writer.WriteObject(nameof(RepeatCombosItemDetails), this.RepeatCombosItemDetails);
        }
        #endregion
    }
}
