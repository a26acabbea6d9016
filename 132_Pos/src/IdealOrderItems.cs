using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// IdealOrderItem list.
    /// </summary>
    [Serializable]
    public class IdealOrderItems : List<IdealOrderItem>, ISerialize, IXmlSerialize
    {
        #region ISerialize Implementation
        /// <summary>
        /// ISerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides sequential deserialization of values written by 'ISerialize.Write'.</param>
        void ISerialize.Read(IReader reader)
        {
            // The binary form is a count followed by that many items, which is how Write lays it
            // out.
            var length = reader.ReadInt32();
            // Presizing uses the stored count; a count of zero gives an empty list.
            Capacity = length;
            for (var i = 0; i < length; i++)
            {
                // Items are appended in stored order, so list order is kept across a round trip.
                Add(reader.ReadObject<IdealOrderItem>());
            }
        }

        /// <summary>
        /// ISerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides sequential serialization of the values of an 'IdealOrderItems' object.</param>
        void ISerialize.Write(IWriter writer)
        {
            // The count is written before the items so Read knows when to stop.
            writer.WriteInt32(Count);
            foreach (var obj in this)
            {
                writer.WriteObject(obj);
            }
        }

        /// <summary>
        /// IXmlSerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides raw Xml access for deserialization.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each item comes from an IdealOrderItem element, and this name must match the one
            // Write uses.
            reader.ReadObjectListItems("IdealOrderItem", this);
        }

        /// <summary>
        /// IXmlSerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides raw Xml access for serialization.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // The element name must stay in step with Read, or saved items will not load.
            writer.WriteObjectListItems("IdealOrderItem", this);
        }
        #endregion
    }
}
