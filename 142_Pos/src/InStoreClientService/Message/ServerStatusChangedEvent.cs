/*
 * Tells listeners that the host's connection status changed, carrying one ServerStatus object.
 * Unlike the requests it has no base fields: its explicit ISerialize methods write and read just
 * that object, and they can be reached only through an ISerialize reference.
 */
using Newtonsoft.Json;
using Pos.Connectivity;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sent when the service host goes on or off line.
    /// </summary>
    public class ServerStatusChangedEvent : ISerialize
    {
        public ServerStatus ServerStatus { get; private set; }

        public ServerStatusChangedEvent()
        {
        }

        [JsonConstructor]
        public ServerStatusChangedEvent(ServerStatus serverStatus)
        {
            ServerStatus = serverStatus;
        }

        void ISerialize.Read(IReader reader)
        {
            ServerStatus = reader.ReadObject<ServerStatus>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(ServerStatus);
        }
    }
}
