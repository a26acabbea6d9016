/*
 * Keeps gift-card store details keyed by Guid and round-trips them through the IReader/IWriter
 * pair. Write emits the entry count, then each key followed by its value, and Read consumes that
 * same sequence in the same order.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    public class GiftCardStoreDetails : Dictionary<System.Guid, GiftCardStoreDetail>, ISerialize
    {
        public GiftCardStoreDetails() : base() { }
        public GiftCardStoreDetails(int capacity) : base(capacity) { }

        void ISerialize.Read(IReader reader)
        {
            // Entries are added to any the dictionary already holds, and a key repeated in the
            // stream makes Dictionary.Add throw.
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadGuid();
                var value = reader.ReadObject<GiftCardStoreDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                var key = item.Key;
                writer.WriteGuid(key);
                var value = item.Value;
                writer.WriteObject(value);
            }
        }
    }
}
