/*
 * A list of order entries that serializes its mixed contents by writing a count, then for each
 * entry a one-byte type tag followed by the entry itself. Tag 0 marks a HistoricalItem and tag 1 a
 * HistoricalOrderGiftCard. Read uses the tag to choose which type to build, and both directions
 * throw InvalidDerivedTypeException for anything else.
 */
using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderEntries : List<HistoricalOrderEntry>, ISerialize
    {
        #region Constructors
        public HistoricalOrderEntries()
        {
        }

        public HistoricalOrderEntries(IEnumerable<HistoricalOrderEntry> collection)
            : base(collection)
        {
        }
        #endregion

        #region ISerialize
        /// <summary>
        /// Read appends to the list, so it expects to start empty.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes the list to the stored count. A negative count makes the Capacity setter
            // throw ArgumentOutOfRangeException.
            Capacity = count;
            for (var i = 0; i < count; ++i)
            {
                HistoricalOrderEntry value;
                var type = reader.ReadByte();
                if (type == 0)
                {
                    value = reader.ReadObject<HistoricalItem>();
                }
                else if (type == 1)
                {
                    value = reader.ReadObject<HistoricalOrderGiftCard>();
                }
                else
                {
                    // Any tag other than 0 or 1 stops the read here, leaving the stream position
                    // after the unknown tag.
                    throw new InvalidDerivedTypeException();
                }
                Add(value);
            }
        }

        /// <summary>
        /// The tags written here must match the ones Read tests for.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var value in this)
            {
                if (value is HistoricalItem)
                {
                    writer.WriteByte(0);
                }
                else if (value is HistoricalOrderGiftCard)
                {
                    writer.WriteByte(1);
                }
                else
                {
                    // A null entry also lands here, because the is tests are false for null.
                    throw new InvalidDerivedTypeException();
                }
                writer.WriteObject(value);
            }
        }
        #endregion
    }
}
