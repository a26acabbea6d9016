/*
 * Lets a customer's cards on file travel as one list object, handing each card to
 * CustomerPayment's own serialization code in binary and in XML.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A list of <see cref="CustomerPayment"/>, stored as an Int32 count followed by each item.
    /// </summary>
    [Serializable]
    public class CustomerPayments : List<CustomerPayment>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // A negative count, or one below the number of items already held, makes the Capacity
            // setter throw ArgumentOutOfRangeException. Read items are appended after any already
            // present.
            Capacity = count;
            for (int i = 0; i < count; i++)
                Add(reader.ReadObject<CustomerPayment>());
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (CustomerPayment item in this)
                writer.WriteObject(item);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems<CustomerPayment>("CustomerPayment", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<CustomerPayment>("CustomerPayment", this);
        }
    }
}
