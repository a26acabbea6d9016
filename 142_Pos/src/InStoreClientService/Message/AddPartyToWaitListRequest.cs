/*
 * Request to put a party on the wait list with estimated and quoted minutes. After the base fields
 * it writes the party id as an Int64 and both minute values as Int16, and Read takes them back in
 * that order.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AddPartyToWaitListRequest : RequestBase
    {
        public long PartyId { get; set; }
        public short MinutesEstimated { get; set; }
        public short MinutesQuoted { get; set; }

        /// <summary>
        /// A parameterless instance starts both minute values at -1 rather than 0. The
        /// [JsonConstructor] constructor instead takes whatever values it is given.
        /// </summary>
        public AddPartyToWaitListRequest()
        {
            MinutesEstimated = -1;
            MinutesQuoted = -1;
        }

        [JsonConstructor]
        public AddPartyToWaitListRequest(long partyId, short minutesEstimated, short minutesQuoted)
        {
            PartyId = partyId;
            MinutesEstimated = minutesEstimated;
            MinutesQuoted = minutesQuoted;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            PartyId = reader.ReadInt64();
            MinutesEstimated = reader.ReadInt16();
            MinutesQuoted = reader.ReadInt16();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(PartyId);
            writer.WriteInt16(MinutesEstimated);
            writer.WriteInt16(MinutesQuoted);
        }
    }
}
