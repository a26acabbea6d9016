/*
 * Serializes a list of merchant account transaction numbers, in binary as a count followed by each
 * item and in XML as repeated MerchantAccountTransactionNumber elements.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Events.Data
{
    public class MerchantAccountTransactionNumbers : List<MerchantAccountTransactionNumber>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // The count is read first and sets the capacity. Items are then appended, so Read
            // expects to start from an empty list.
            int count = reader.ReadInt32();

            Capacity = count;
            for (int index = 0; index < count; index++)
            {
                MerchantAccountTransactionNumber item = reader.ReadObject<MerchantAccountTransactionNumber>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (MerchantAccountTransactionNumber item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("MerchantAccountTransactionNumber", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("MerchantAccountTransactionNumber", this);
        }
    }
}
