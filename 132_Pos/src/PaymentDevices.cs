/*
 * Stores payment devices keyed by int. In binary it writes a count followed by key and device
 * pairs, and in XML it writes a list of PaymentDevice elements.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class PaymentDevices : Dictionary<int, PaymentDevice>, ISerialize, IXmlSerialize
    {
        public PaymentDevices()
        {
        }

        /// <summary>
        /// Serialization constructor that forwards to the Dictionary base for runtime serialization
        /// of the contents.
        /// </summary>
        public PaymentDevices(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            // Counts down from the stored count; Add throws ArgumentException on a repeated key,
            // and entries are added to the existing contents without clearing them.
            for (var count = reader.ReadInt32(); count > 0; count--)
            {
                var key = reader.ReadInt32();
                this.Add(key, reader.ReadObject<PaymentDevice>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var pair in this)
            {
                var key = pair.Key;
                writer.WriteInt32(key);
                var value = pair.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // In XML the key is taken from each device's Id rather than from a separately stored
            // key.
            reader.ReadObjectDictionaryItems<int, PaymentDevice>("PaymentDevice", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems<int, PaymentDevice>("PaymentDevice", this);
        }
    }
}
