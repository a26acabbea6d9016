using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Reply carrying the connection strings of the store's queues (to and from the store).
    /// </summary>
    [XmlSerializeIgnore]
    public class GetMessagingConfigurationReply : ISerialize
    {
        public string FromStoreQueueConnectionString { get; set; }

        public string ToStoreQueueConnectionString { get; set; }

        void ISerialize.Read(IReader reader)
        {
            FromStoreQueueConnectionString = reader.ReadStringNull();
            ToStoreQueueConnectionString = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(FromStoreQueueConnectionString);
            writer.WriteStringNull(ToStoreQueueConnectionString);
        }
    }
}
