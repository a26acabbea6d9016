using System;
using Syrator;
using Syrator.Foundation;
using Syrator.Settings;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// One step of tiered pricing for a modifier group: a count threshold paired with a price.
    /// </summary>
    [Serializable]
    public class PriceTier : ISerialize, IUniqueKeyInt32, IXmlSerialize
    { 
        /// <summary>
        /// Gets and sets the count - how many of the item before the tier applies.
        /// </summary>
        public byte Count { get; set; }

        /// <summary>
        /// Gets and sets the Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets and sets the price - what the tier is set to.
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Count is read before Id, unlike the property order; Write must keep this same order.
            Count = reader.ReadByte();
            Id = reader.ReadInt32();
            Price = reader.ReadDecimal();
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte(Count);
            writer.WriteInt32(Id);
            writer.WriteDecimal(Price);
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Missing elements keep the current value; for a new tier that is 0, 0 and 0m.
            Count = reader.ReadByte("Count", Count);
            Id = reader.ReadInt32("Id", Id);
            Price = reader.ReadDecimal("Price", Price);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // Every field is always written, since no default is given for the writer to skip.
            writer.WriteByte("Count", Count);
            writer.WriteInt32("Id", Id);
            writer.WriteDecimal("Price", Price);
        }
    }
}
