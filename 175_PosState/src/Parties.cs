using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// Adds a party read back with a persisted order, unless a party with its id is already in
        /// state: then that one is returned and the order joins it.
        /// </summary>
        public Party AddOrRetrievePersistedParty(Party party, long orderId)
        {
            var existingParty = GetById(party.Id);
            if (existingParty != null)
            {
                return existingParty;
            }

            Add(party.Id, party);
            return party;
        }

        /// <summary>Parties being transferred to the employee, not yet accepted.</summary>
        public List<long> GetIncomingTransferPartyIds(int employeeId)
        {
            return Values.Where(p => p.ToEmployeeId == employeeId && !p.Closed).Select(p => p.Id).ToList();
        }

        public bool HasIncomingTransfers(int employeeId)
        {
            return GetIncomingTransferPartyIds(employeeId).Count > 0;
        }

        /// <summary>Open parties the employee with this job may reach.</summary>
        public IEnumerable<Party> GetOpenAccessibleParties(int employeeId, Job job)
        {
            return Values.Where(p => p.IsPartyAccessibleAndOpen(job, employeeId));
        }

        public IEnumerable<Party> GetOpenPartiesOwnedByEmployee(int employeeId)
        {
            return Values.Where(p => !p.Closed && p.OwnerEmployeeId == employeeId);
        }

        public PartyList GetPartiesByCreatedTime()
        {
            return new PartyList(Values.OrderBy(p => p.CreatedTime));
        }

        /// <summary>Open parties of another employee that the job may take over.</summary>
        public IEnumerable<Party> GetTransferableParties(int employeeId, Job job)
        {
            return GetOpenPartiesOwnedByEmployee(employeeId).Where(p => p.IsPartyAccessibleAndOpen(job, employeeId));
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
