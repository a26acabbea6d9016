using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Message to accept a party at a table.
    /// </summary>
    [XmlSerializeIgnore]
    public class AcceptPartyRequest : RequestBase
    {
        public long PartyId { get; set; }
        public int TableId { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AcceptPartyRequest()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partyId">The party.</param>
        /// <param name="tableId">The table.</param>
        [JsonConstructor]
        public AcceptPartyRequest(long partyId, int tableId)
        {
            PartyId = partyId;
            TableId = tableId;
        }

        /// <summary>
        /// Read the message using a reader.
        /// </summary>
        /// <param name="reader">The Reader</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The 8-byte party id comes before the 4-byte table id, matching Write. Swapping one
            // side misreads both fields.
            PartyId = reader.ReadInt64();
            TableId = reader.ReadInt32();
        }

        /// <summary>
        /// Write the message using a writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(PartyId);
            writer.WriteInt32(TableId);
        }
    }
}
