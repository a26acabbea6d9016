using Newtonsoft.Json;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Puts a terminal in a section. The terminal set is named apart from the TerminalId every
    /// request carries, which is the terminal making the request.
    /// </summary>
    [XmlSerializeIgnore]
    public class SetSectionRequest : RequestBase
    {
        public int TargetTerminalId { get; private set; }

        public int SectionId { get; private set; }

        public SetSectionRequest()
        {
        }

        [JsonConstructor]
        public SetSectionRequest(int targetTerminalId, int sectionId)
        {
            TargetTerminalId = targetTerminalId;
            SectionId = sectionId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            TargetTerminalId = reader.ReadInt32();
            SectionId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(TargetTerminalId);
            writer.WriteInt32(SectionId);
        }
    }
}
