using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Can't provide a Top level class for UI grids as they can only handle Flattened lists so this class is used by the datamodel to load all customers and then read them in.
    /// </summary>
    [Serializable, XmlSerializeIgnore]
    public class CustomerDictionary : Dictionary<Guid, Customer>, ISerialize
    {
        public CustomerDictionary() : base()
        {
        }

        public CustomerDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Add throws on a duplicate Id, so input holding two customers with the same Id fails
        /// partway through the loop.
        /// </summary>
        public CustomerDictionary(IEnumerable<Customer> customers)
        {
            if(customers == null) throw new ArgumentNullException(nameof(customers));

            foreach(var customer in customers)
            {
                this.Add(customer.Id, customer);
            }
        }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Each entry is stored as its Guid key followed by its customer object.
            int count = reader.ReadInt32();
            for(int i = 0; i < count; i++)
            {
                Guid key = reader.ReadGuid();
                Customer customer = reader.ReadObject<Customer>();
                // Add throws if the key is already present, so reading into a dictionary that
                // already holds a key from the stream fails.
                this.Add(key, customer);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach(KeyValuePair<Guid, Customer> pair in this)
            {
                Guid key = pair.Key;
                writer.WriteGuid(key);
                Customer customer = pair.Value;
                writer.WriteObject(customer);
            }
        }

        #endregion
    }
}
