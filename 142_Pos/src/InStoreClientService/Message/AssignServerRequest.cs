/*
 * Request to assign a server employee to a station. After the base fields it writes the server
 * employee id and then the station id as Int32 values. That is the same order as the constructor's
 * parameters, and Read takes them back in that order.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AssignServerRequest : RequestBase
    {
        public int ServerEmployeeId { get; set; }
        public int StationId { get; set; }

        public AssignServerRequest()
        {
        }

        [JsonConstructor]
        public AssignServerRequest(int serverEmployeeId, int stationId)
        {
            ServerEmployeeId = serverEmployeeId;
            StationId = stationId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ServerEmployeeId = reader.ReadInt32();
            StationId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ServerEmployeeId);
            writer.WriteInt32(StationId);
        }
    }
}
