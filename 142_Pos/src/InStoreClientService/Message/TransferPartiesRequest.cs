/*
 * Moves a list of parties to another employee. The ids travel as a count followed by that many
 * Int64 values, then the employee id as an Int32.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Transfers parties to another employee.
    /// </summary>
    [XmlSerializeIgnore]
    public class TransferPartiesRequest : RequestBase
    {
        public List<long> PartyIds { get; private set; }

        public int ToEmployeeId { get; private set; }

        public TransferPartiesRequest()
        {
        }

        [JsonConstructor]
        public TransferPartiesRequest(List<long> partyIds, int toEmployeeId)
        {
            PartyIds = partyIds;
            ToEmployeeId = toEmployeeId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The count comes first so that Read knows how many ids follow. For ids 7 and 9 moved
            // to employee 3, the values after the base fields are 2, 7, 9, 3.
            var count = reader.ReadInt32();
            PartyIds = new List<long>(count);
            for (var i = 0; i < count; i++)
                PartyIds.Add(reader.ReadInt64());
            ToEmployeeId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // PartyIds must not be null here, since its Count is read; an empty list writes a
            // count of 0 and reads back as an empty list.
            writer.WriteInt32(PartyIds.Count);
            foreach (var partyId in PartyIds)
                writer.WriteInt64(partyId);
            writer.WriteInt32(ToEmployeeId);
        }
    }
}
