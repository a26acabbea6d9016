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
        /// <summary>
        /// The customer's entry for the same address (street lines, city, state, postal code and
        /// country, case ignored), or null.
        /// </summary>
        public CustomerAddress GetByAddress(CustomerAddress address)
        {
            if (address == null)
                return null;
            bool Same(string a, string b) => string.Equals(a ?? string.Empty, b ?? string.Empty, StringComparison.OrdinalIgnoreCase);
            return Find(i => Same(i.Address1, address.Address1) && Same(i.Address2, address.Address2) && Same(i.City, address.City)
                && Same(i.State, address.State) && Same(i.PostalCode, address.PostalCode) && Same(i.Country, address.Country));
        }

        /// <summary>The entry with the id, or null.</summary>
        public CustomerAddress GetById(int id)
        {
            return Find(i => i.Id == id);
        }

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
