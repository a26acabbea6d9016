/*
 * Request to answer a call on a given line. After the base fields it carries only the line number
 * as an Int32, and Read and Write both handle it in that position.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AnswerCallRequest : RequestBase
    {
        public int LineNumber { get; set; }

        public AnswerCallRequest()
        {
        }

        [JsonConstructor]
        public AnswerCallRequest(int lineNumber)
        {
            LineNumber = lineNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            LineNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(LineNumber);
        }
    }
}
