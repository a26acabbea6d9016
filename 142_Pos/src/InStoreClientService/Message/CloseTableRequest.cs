/*
 * Request message carrying a table id. Read and Write handle the base fields first, then TableId
 * as one Int32, in the same order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Closes a table.
    /// </summary>
    [XmlSerializeIgnore]
    public class CloseTableRequest : RequestBase
    {
        public int TableId { get; private set; }

        /// <summary>
        /// Left empty for readers that create the object before calling Read.
        /// </summary>
        public CloseTableRequest()
        {
        }

        [JsonConstructor]
        public CloseTableRequest(int tableId)
        {
            TableId = tableId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            TableId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(TableId);
        }
    }
}
