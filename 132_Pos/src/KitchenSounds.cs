/*
 * List of KitchenSound that writes itself to binary as an Int32 count followed by each item. It
 * writes itself to XML as repeated KitchenSound elements. Read must consume exactly what Write
 * produced, count first.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos
{
    [Serializable]
    public class KitchenSounds : List<KitchenSound>, ISerialize, IXmlSerialize
    {
        #region Read & Write Binary & Xml Methods

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Capacity is set from the count so the Adds below do not regrow the list. A negative
            // count makes this setter throw ArgumentOutOfRangeException.
            this.Capacity = count;

            for (int i = 0; i < count; ++i)
            {
                var item = reader.ReadObject<KitchenSound>();
                // Items are appended after any entries the list already holds.
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The element name must match the one Write uses.
            reader.ReadObjectListItems<KitchenSound>("KitchenSound", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("KitchenSound", this);
        }

        #endregion
    }
}
