using Syrator;
using Syrator.Core;
using Syrator.Foundation;
using Syrator.Settings;
using System;
using System.Collections.Generic;

namespace Pos
{
    /// <summary>
    /// Pos PriceTiers.
    /// </summary>
    /// <seealso cref="List{PriceTier}" />
    /// <seealso cref="Serializer.ISerialize" />
    /// <seealso cref="Serializer.IXmlSerialize" />
    [Serializable]
    public class PriceTiers : List<PriceTier>, ISerialize, IXmlSerialize
    {
        #region ISerialize Members

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // The count prefix is followed by exactly that many tiers, read in stream order.
            int count = reader.ReadInt32();

            // Capacity is set ahead of the adds; a negative count makes this throw.
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                PriceTier item = reader.ReadObject<PriceTier>();
                // Tiers keep their stream order and are not sorted by Count here.
                Add(item);
            }
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (PriceTier item in this)
            {
                writer.WriteObject(item);
            }
        }

        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each child element is named PriceTier inside the PriceTiers wrapper that
            // ModifierGroup writes.
            reader.ReadObjectListItems("PriceTier", this);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("PriceTier", this);
        }

        #endregion
    }
}
