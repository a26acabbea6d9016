/*
 * Request to assign a table to a station. The constructor takes the table id first, yet after the
 * base fields both Read and Write use station id then table id. Changing the order in only one of
 * the two methods would swap the two values.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AssignTableRequest : RequestBase
    {
        public int StationId { get; set; }
        public int TableId { get; set; }

        public AssignTableRequest()
        {
        }

        [JsonConstructor]
        public AssignTableRequest(int tableId, int stationId)
        {
            StationId = stationId;
            TableId = tableId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            StationId = reader.ReadInt32();
            TableId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(StationId);
            writer.WriteInt32(TableId);
        }
    }
}
