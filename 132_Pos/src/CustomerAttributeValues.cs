/*
 * Lets a customer's attribute values travel as one object. Each element is serialized by
 * CustomerAttributeValue's own code, reached through ReadObject and WriteObject in binary and
 * through the list-item helpers in XML.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A list of <see cref="CustomerAttributeValue"/>, stored as an Int32 count followed by each item.
    /// </summary>
    [Serializable]
    public class CustomerAttributeValues : List<CustomerAttributeValue>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes the list to the stored count. A negative count, or one below the number of
            // items already held, makes the Capacity setter throw ArgumentOutOfRangeException.
            // Read items are appended after any existing ones.
            Capacity = count;
            for (int i = 0; i < count; i++)
                Add(reader.ReadObject<CustomerAttributeValue>());
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (CustomerAttributeValue item in this)
                writer.WriteObject(item);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems<CustomerAttributeValue>("CustomerAttributeValue", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<CustomerAttributeValue>("CustomerAttributeValue", this);
        }
    }
}
