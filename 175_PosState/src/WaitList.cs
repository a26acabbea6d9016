/*
 * An observable dictionary of wait-list entries keyed by Guid, with lookup by id or by party. It
 * serializes as a count followed by key and entry pairs, and each entry writes its id, then its
 * party id.
 */
using System;

using Syrator.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State
{
    public class WaitList : ObservableDictionary<Guid, WaitListEntry>, ISerialize
    {
        public WaitListEntry GetById(Guid entryId)
        {
            // Returns null rather than throwing for an unknown id.
            if (this.ContainsKey(entryId))
                return this[entryId];
            return null;
        }

        public WaitListEntry GetByPartyId(long partyId)
        {
            // A linear scan that returns the first entry, in enumeration order, holding the party
            // id, or null when there is none.
            foreach (WaitListEntry waitListEntry in this.Values)
            {
                if (waitListEntry.PartyId == partyId)
                    return waitListEntry;
            }
            return null;
        }

        void ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            var count = reader.ReadInt32();

            for (int index = 0; index < count; ++index)
            {
                // The key is stored apart from the entry's own Id, and Read does not check that
                // the two agree.
                var key = reader.ReadGuid();
                var entry = reader.ReadObject<WaitListEntry>();
                // Add throws on a duplicate key, including one already present before Read.
                this.Add(key, entry);
            }
        }

        void ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteInt32(this.Count);
            
            foreach (var entry in this)
            {
                var key = entry.Key;
                writer.WriteGuid(key);

                var value = entry.Value;
                writer.WriteObject(value);
            }
        }
    }

    public class WaitListEntry : ISerialize
    {
        public Guid Id { get; set; }

        public long PartyId { get; set; }

        void ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            this.Id = reader.ReadGuid();
            this.PartyId = reader.ReadInt64();
        }

        void ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteGuid(this.Id);
            writer.WriteInt64(this.PartyId);
        }
    }
}
