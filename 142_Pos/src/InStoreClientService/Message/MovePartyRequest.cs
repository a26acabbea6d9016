/*
 * Asks to move a party to other tables. After the base request's fields it sends the party's Int64
 * id, then the table ids as one IdList object.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Moves a party to other tables.
    /// </summary>
    [XmlSerializeIgnore]
    public class MovePartyRequest : RequestBase
    {
        public long PartyId { get; private set; }

        public IdList TableIds { get; private set; }

        public MovePartyRequest()
        {
        }

        [JsonConstructor]
        public MovePartyRequest(long partyId, IdList tableIds)
        {
            PartyId = partyId;
            TableIds = tableIds;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read follows the order Write uses: base fields, party id, then table ids.
            PartyId = reader.ReadInt64();
            TableIds = reader.ReadObjectNull<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(PartyId);
            writer.WriteObjectNull(TableIds);
        }
    }
}
