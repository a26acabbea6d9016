/*
 * Request naming parties whose transfer is cancelled; the same ids are exposed as OrderIds for
 * IOriginatingTerminalConnectionRequiredMultiple. After the base fields, the binary form is an
 * int32 count followed by one int64 per party id.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.InStoreClientService.Data;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class CancelTransferringPartiesRequest : RequestBase, IOriginatingTerminalConnectionRequiredMultiple
    {
        /// <summary>
        /// Returns a new empty list when PartyIds is null, so items added to that result are not
        /// kept; SerializeIgnore keeps it out of serialization.
        /// </summary>
        [SerializeIgnore]
        public List<long> OrderIds => PartyIds ?? new List<long>();

        public List<long> PartyIds { get; set; }

        public CancelTransferringPartiesRequest()
        {
        }

        [JsonConstructor]
        public CancelTransferringPartiesRequest(List<long> partyIds)
        {
            PartyIds = partyIds;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            int numOfPartyIds = reader.ReadInt32();

            PartyIds = new List<long>(numOfPartyIds);
            for (var i = 0; i < numOfPartyIds; i++)
            {
                var partyId = reader.ReadInt64();
                PartyIds.Add(partyId);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // Write dereferences PartyIds, so it must be set first. For example, PartyIds [5, 9]
            // writes int32 2, then int64 5 and int64 9.
            writer.WriteInt32(PartyIds.Count);

            foreach (var pid in PartyIds)
            {
                writer.WriteInt64(pid);
            }
        }
    }
}
