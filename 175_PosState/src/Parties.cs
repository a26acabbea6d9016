using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State
{
    /// <summary>
    /// The parties of the state, keyed by party id.
    /// </summary>
    public class Parties : Dictionary<long, Party>, ISerialize
    {
        public void Add(Party party)
        {
            Add(party.Id, party);
        }

        /// <summary>The party with this id, or null.</summary>
        public Party GetById(long partyId)
        {
            Party party;
            TryGetValue(partyId, out party);
            return party;
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var index = 0; index < count; ++index)
            {
                var party = reader.ReadObject<Party>();
                Add(party.Id, party);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var party in Values)
            {
                writer.WriteObject(party);
            }
        }
    }
}
