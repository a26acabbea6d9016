using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A list of <see cref="CustomerPhoneNumber"/>, stored as an Int32 count followed by each item.
    /// </summary>
    [Serializable]
    public class CustomerPhoneNumbers : List<CustomerPhoneNumber>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// The customer's entry for the same number (area code, number and extension), or null.
        /// </summary>
        public CustomerPhoneNumber GetByPhoneNumber(CustomerPhoneNumber phoneNumber)
        {
            if (phoneNumber == null)
                return null;
            return Find(i => i.AreaCode == phoneNumber.AreaCode && i.Number == phoneNumber.Number && i.Extension == phoneNumber.Extension);
        }

        /// <summary>The entry with the id, or null.</summary>
        public CustomerPhoneNumber GetById(int id)
        {
            return Find(i => i.Id == id);
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            Capacity = count;
            for (int i = 0; i < count; i++)
                Add(reader.ReadObject<CustomerPhoneNumber>());
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (CustomerPhoneNumber item in this)
                writer.WriteObject(item);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems<CustomerPhoneNumber>("CustomerPhoneNumber", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<CustomerPhoneNumber>("CustomerPhoneNumber", this);
        }
    }
}
