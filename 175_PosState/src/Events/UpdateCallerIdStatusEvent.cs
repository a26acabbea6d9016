/*
 * Carries a caller-ID status change for a phone line (caller name, phone number, line number,
 * event kind and line status) as a CallerIdStatusUpdated event. An instance is either built with
 * all values or created empty and filled by a Read overload. Binary Read and Write move the five
 * fields in one fixed order after the base data, while the XML overloads key each field by name.
 */
using Syrator.Foundation;
using Syrator.Hardware;

namespace Pos.State.Events
{
    public class UpdateCallerIdStatusEvent : EventBase
    {
        //*****************************************************************************
        //  Private Class Data Members
        //*****************************************************************************
        [SerializeNull]
        string _callerName;
        CallerIdEventType _eventType;
        int _lineNumber;
        /// <summary>
        /// Both string fields may be null, which is why the binary overloads use the null-aware
        /// string calls.
        /// </summary>
        [SerializeNull]
        string _phoneNumber;
        PhoneLineStatusCode _status;

        //*****************************************************************************
        //  Public Properties
        //*****************************************************************************
        public string CallerName => _callerName;
        public CallerIdEventType EventType => _eventType;
        public int LineNumber => _lineNumber;
        public string PhoneNumber => _phoneNumber;
        public PhoneLineStatusCode Status => _status;
        //*****************************************************************************
        //  Constructor
        //*****************************************************************************
        public UpdateCallerIdStatusEvent() : base(Event.CallerIdStatusUpdated, true)
        {
        }
        /// <summary>
        /// Chains to the parameterless constructor so the base event kind is set first; no argument
        /// is checked, so null strings are stored as given.
        /// </summary>
        public UpdateCallerIdStatusEvent(CallerIdEventType eventType, PhoneLineStatusCode status, int lineNumber, string callerName, string phoneNumber)
            : this()
        {
            _callerName = callerName;
            _eventType = eventType;
            _lineNumber = lineNumber;
            _phoneNumber = phoneNumber;
            _status = status;
        }
        //*****************************************************************************
        //*****************************************************************************
        protected override void Read(IReader reader)
        {
            // Base data comes first because Write emits it first, and the fields must follow in
            // Write's exact order or each value lands in the wrong field.
            base.Read(reader);
            _callerName = reader.ReadStringNull();
            // Enums travel as Int32 values, so renumbering a member of either enum changes how
            // stored data reads back.
            _eventType = (CallerIdEventType)reader.ReadInt32();
            _lineNumber = reader.ReadInt32();
            _phoneNumber = reader.ReadStringNull();
            _status = (PhoneLineStatusCode)reader.ReadInt32();
        }
        //*****************************************************************************
        //*****************************************************************************
        protected override void Write(IWriter writer)
        {
            // Must stay in step with the binary Read: caller name, event type, line number, phone
            // number, status.
            base.Write(writer);
            writer.WriteStringNull(_callerName);
            writer.WriteInt32((int)_eventType);
            writer.WriteInt32(_lineNumber);
            writer.WriteStringNull(_phoneNumber);
            writer.WriteInt32((int)_status);
        }
        //*****************************************************************************
        //*****************************************************************************
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // Reads are keyed by name, so element order is free; the current value passed with
            // each key is null or zero on an empty instance.
            _callerName = reader.ReadString("CallerName", _callerName);
            _eventType = reader.ReadEnum<CallerIdEventType>("EventType", _eventType);
            _lineNumber = reader.ReadInt32("LineNumber", _lineNumber);
            _phoneNumber = reader.ReadString("PhoneNumber", _phoneNumber);
            _status = reader.ReadEnum<PhoneLineStatusCode>("Status", _status);
        }
        //*****************************************************************************
        //*****************************************************************************
        protected override void Write(IXmlWriter writer)
        {
            // These element names must match the keys in the XML Read.
            base.Write(writer);
            writer.WriteString("CallerName", _callerName);
            writer.WriteEnum<CallerIdEventType>("EventType", _eventType);
            writer.WriteInt32("LineNumber", _lineNumber);
            writer.WriteString("PhoneNumber", _phoneNumber);
            writer.WriteEnum<PhoneLineStatusCode>("Status", _status);
        }
    }
}
