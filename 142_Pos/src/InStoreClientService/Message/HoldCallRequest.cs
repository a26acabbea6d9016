/*
 * Asks to put the call on a given phone line on hold. The line number is sent as one Int32 after
 * the base request's fields and is set only at construction or by Read.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Puts the call on a phone line on hold.
    /// </summary>
    [XmlSerializeIgnore]
    public class HoldCallRequest : RequestBase
    {
        public int LineNumber { get; private set; }

        public HoldCallRequest()
        {
        }

        [JsonConstructor]
        public HoldCallRequest(int lineNumber)
        {
            LineNumber = lineNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read must follow the order Write uses: base fields, then the line.
            LineNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(LineNumber);
        }
    }
}
