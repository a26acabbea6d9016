/*
 * Asks to hang up the call on a given phone line. The line number is sent as one Int32 after the
 * base request's fields and is set only at construction or by Read.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Hangs up the call on a phone line.
    /// </summary>
    [XmlSerializeIgnore]
    public class HangupCallRequest : RequestBase
    {
        public int LineNumber { get; private set; }

        public HangupCallRequest()
        {
        }

        [JsonConstructor]
        public HangupCallRequest(int lineNumber)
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
