/*
 * Sets a list of tables to one status. The id list goes out as an object and the status as a
 * single byte, and Read rebuilds them in that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sets the status of tables.
    /// </summary>
    [XmlSerializeIgnore]
    public class UpdateTableStatusRequest : RequestBase
    {
        public IdList TableIds { get; private set; }

        public TableStatus Status { get; private set; }

        public UpdateTableStatusRequest()
        {
        }

        [JsonConstructor]
        public UpdateTableStatusRequest(IdList tableIds, TableStatus status)
        {
            TableIds = tableIds;
            Status = status;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            TableIds = reader.ReadObjectNull<IdList>();
            // The status is cast to and from one byte, so only TableStatus values from 0 to 255
            // survive the trip unchanged.
            Status = (TableStatus)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(TableIds);
            writer.WriteByte((byte)Status);
        }
    }
}
