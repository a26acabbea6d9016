/*
 * Abstract base for the two kinds of order line, HistoricalItem and HistoricalOrderGiftCard,
 * holding the fields they share. The explicit ISerialize members forward to protected virtual Read
 * and Write, so that derived classes override those and add their own fields. Each override calls
 * the base first, so the shared fields always come first in the stream.
 */
using System.Xml.Serialization;
using Syrator;
using Syrator.Foundation;

namespace Pos.Historical
{
    [SerializeDerived(typeof(HistoricalItem))]
    [SerializeDerived(typeof(HistoricalOrderGiftCard))]
    [XmlSerializeIgnore]
    public abstract class HistoricalOrderEntry : ISerialize
    {
        public int DayPartId { get; set; }
        [SerializeNull]
        public string Description { get; set; }
        public int ItemId { get; set; }
        public int MenuItemId { get; set; }
        public int OrderItemId { get; set; }
        public int RevenueCenterId { get; set; }
        public decimal Price { get; set; }
        public byte Person { get; set; }

        #region ISerialize

        /// <summary>
        /// Forwards to the virtual Read so the override of the actual runtime type runs.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// Overrides must call this before reading their own fields, matching the order of Write.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            DayPartId = reader.ReadInt32();
            Description = reader.ReadStringNull();
            ItemId = reader.ReadInt32();
            MenuItemId = reader.ReadInt32();
            OrderItemId = reader.ReadInt32();
            RevenueCenterId = reader.ReadInt32();
            Price = reader.ReadDecimal();
            Person = reader.ReadByte();            
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteInt32(DayPartId);
            writer.WriteStringNull(Description);
            writer.WriteInt32(ItemId);
            writer.WriteInt32(MenuItemId);
            writer.WriteInt32(OrderItemId);
            writer.WriteInt32(RevenueCenterId);
            writer.WriteDecimal(Price);
            writer.WriteByte(Person);
        }
        #endregion ISerialize
    }
}
