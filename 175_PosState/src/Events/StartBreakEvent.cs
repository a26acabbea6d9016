using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// Represents an event for the starting of an employee having a break.
    /// </summary>
    public class StartBreakEvent : EventBase
    {
        private byte _breakNumber;
        private int _typeId;
        private bool _paid;
        private int _targetEmployeeId;

        /// <summary>
        /// Gets the BreakNumber.
        /// </summary>
        public byte BreakNumber
        {
            get { return _breakNumber; }
        }

        /// <summary>
        /// Gets the TypeId.
        /// </summary>
        public int TypeId
        {
            get { return _typeId; }
        }

        /// <summary>
        /// Gets a value indicating whether the break is paid or not.
        /// </summary>
        public bool Paid
        {
            get { return _paid; }
        }

        /// <summary>
        /// Gets the target employee id.
        /// </summary>
        public int TargetEmployeeId
        {
            get { return _targetEmployeeId; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StartBreakEvent"/> class.
        /// </summary>
        public StartBreakEvent() : base(Event.BreakStarted, true)
        {
        }

        /// <summary>
        /// Prepares a start break event.
        /// </summary>
        /// <param name="breakNumber">The break number.</param>
        /// <param name="typeId">The break type id.</param>
        /// <param name="isPaid">If set to <c>true</c>, is paid.</param>
        /// <param name="targetEmployeeId">Target employee Id.</param>
        public StartBreakEvent(byte breakNumber, int typeId, bool isPaid, int targetEmployeeId)
            : this()
        {
            _breakNumber = breakNumber;
            _typeId = typeId;
            _paid = isPaid;
            _targetEmployeeId = targetEmployeeId;
        }

        /// <summary>
        /// Read an event from a stream.
        /// </summary>
        /// <param name="reader">The reader used to read the event state from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Fields follow the base state in exactly the order Write emits them: byte, Int32,
            // Boolean, Int32. Changing one side alone misreads every later field.
            _breakNumber = reader.ReadByte();
            _typeId = reader.ReadInt32();
            _paid = reader.ReadBoolean();
            _targetEmployeeId = reader.ReadInt32();
        }

        /// <summary>
        /// Write the event to a stream.
        /// </summary>
        /// <param name="writer">The writer that is used to write the event to the stream.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Must stay in step with Read(IReader), since the binary form carries no field names.
            writer.WriteByte(_breakNumber);
            writer.WriteInt32(_typeId);
            writer.WriteBoolean(_paid);
            writer.WriteInt32(_targetEmployeeId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Each default is the field's current value, so a missing element leaves it at zero or
            // false on a fresh event.
            _breakNumber = reader.ReadByte("BreakNumber", _breakNumber);
            _typeId = reader.ReadInt32("TypeId", _typeId);
            _paid = reader.ReadBoolean("Paid", _paid);
            _targetEmployeeId = reader.ReadInt32("TargetEmployeeId", _targetEmployeeId);

            // Read old break type out if the new type is not known:
            if (_typeId == 0)
            {
                // A type id of zero is taken as unknown, as in older XML, so the older BreakType
                // element is read instead, falling back to Normal, and its enum value is used as
                // the type id.
                _typeId = (int)reader.ReadEnum<BreakType>("BreakType", BreakType.Normal);
            }
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            // Only TypeId is written, never BreakType, so a zero type id saved here reads back as
            // Manual.
            writer.WriteByte("BreakNumber", _breakNumber);
            writer.WriteInt32("TypeId", _typeId);
            writer.WriteBoolean("Paid", _paid);
            writer.WriteInt32("TargetEmployeeId", _targetEmployeeId);
        }
    }
}
