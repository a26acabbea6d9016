using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A list of <see cref="CustomerAddress"/>, stored as an Int32 count followed by each item.
    /// </summary>
    [Serializable]
    public class CustomerAddresses : List<CustomerAddress>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            Capacity = count;
            for (int i = 0; i < count; i++)
                Add(reader.ReadObject<CustomerAddress>());
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (CustomerAddress item in this)
                writer.WriteObject(item);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems<CustomerAddress>("CustomerAddress", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<CustomerAddress>("CustomerAddress", this);
        }
    }
}
