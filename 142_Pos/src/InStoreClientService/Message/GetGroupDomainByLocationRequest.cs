/*
 * Carries a terminal id with a private setter, so outside code can set it only through the JSON
 * constructor; Read also fills it. It is written as a 32-bit integer after the RequestBase fields,
 * in the same position Read consumes it.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class GetGroupDomainByLocationRequest : RequestBase
    {
        public int DomainTerminalId { get; private set; }

        public GetGroupDomainByLocationRequest()
        {
        }

        [JsonConstructor]
        public GetGroupDomainByLocationRequest(int domainTerminalId)
        {
            DomainTerminalId = domainTerminalId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            DomainTerminalId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(DomainTerminalId);
        }
    }
}
