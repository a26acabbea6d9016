/*
 * Carries a caller id event for one phone line: the event type and line status as 32-bit ints,
 * then the line number, then the caller's name and number as strings. Write and Read must keep
 * this sequence after the base fields.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Syrator.Hardware;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Reports a caller id event on a phone line, with the caller's name and number.
    /// </summary>
    [XmlSerializeIgnore]
    public class UpdateCallerIdStatusRequest : RequestBase
    {
        public CallerIdEventType EventType { get; private set; }

        public PhoneLineStatusCode Status { get; private set; }

        public int LineNumber { get; private set; }

        public string CallerName { get; private set; }

        public string PhoneNumber { get; private set; }

        public UpdateCallerIdStatusRequest()
        {
        }

        [JsonConstructor]
        public UpdateCallerIdStatusRequest(CallerIdEventType eventType, PhoneLineStatusCode status, int lineNumber, string callerName, string phoneNumber)
        {
            EventType = eventType;
            Status = status;
            LineNumber = lineNumber;
            CallerName = callerName;
            PhoneNumber = phoneNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Both enums travel as full ints, so unlike the byte-sized enums in the other
            // requests, no value is cut down. The cast back still accepts numbers the enum does
            // not define.
            EventType = (CallerIdEventType)reader.ReadInt32();
            Status = (PhoneLineStatusCode)reader.ReadInt32();
            LineNumber = reader.ReadInt32();
            // Name and number use the Null string pair on both sides. Changing one side to a
            // different string method breaks every read that follows.
            CallerName = reader.ReadStringNull();
            PhoneNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32((int)EventType);
            writer.WriteInt32((int)Status);
            writer.WriteInt32(LineNumber);
            writer.WriteStringNull(CallerName);
            writer.WriteStringNull(PhoneNumber);
        }
    }
}
