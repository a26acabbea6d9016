/*
 * Pairs a customer attribute id with a string value. In binary form the pair is serialized as an
 * Int32 followed by a string, and in XML as two named elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// The value a customer has for a customer attribute.
    /// </summary>
    [Serializable]
    public class CustomerAttributeValue : ISerialize, IXmlSerialize
    {
        public int CustomerAttributeId { get; set; }

        public string Value { get; set; }

        public CustomerAttributeValue()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            // Keeps the Int32-then-string order that Write uses. Reading in any other order would
            // bring the id and the value back misaligned.
            CustomerAttributeId = reader.ReadInt32();
            Value = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(CustomerAttributeId);
            writer.WriteStringNull(Value);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            CustomerAttributeId = reader.ReadInt32("CustomerAttributeId", CustomerAttributeId);
            Value = reader.ReadString("Value", Value);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("CustomerAttributeId", CustomerAttributeId);
            writer.WriteString("Value", Value);
        }
    }
}
