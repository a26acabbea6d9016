/*
 * Holds the shared schedule settings for serializable scheduled events: an active flag, an
 * optional day of month or weekday, a time of day and a fixed event type, with EndOfDayEvent
 * registered as the derived type. Setters go through SetProperty, and Read and Write stream the
 * same fields in one fixed order after the base fields.
 */
using System;
using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.Settings {
    [KnownType(typeof(EndOfDayEvent))]
    [SerializeDerived(typeof(EndOfDayEvent))]
    [DerivedTypeAliasAttribute(typeof(EndOfDayEvent), "EndOfDayEvent")]
    [DataContract]
    public abstract class ScheduledEvent : NamedSettingsObject, IActiveStatus {
        private bool _isActive;
        private byte? _monthDay;
        [DataMember]
        internal readonly ScheduledEventType _type;
        private TimeSpan _time;
        private DayOfWeek? _weekDay;

        [DataMember]
        public bool IsActive {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, nameof(IsActive)); }
        }

        [DataMember]
        public byte? MonthDay {
            get { return _monthDay; }
            set { SetProperty(ref _monthDay, value, nameof(MonthDay)); }
        }

        [DataMember]
        public TimeSpan Time {
            get { return _time; }
            set { SetProperty(ref _time, value, nameof(Time)); }
        }

        public ScheduledEventType Type {
            get { return _type; }
        }

        [DataMember]
        public DayOfWeek? WeekDay {
            get { return _weekDay; }
            set { SetProperty(ref _weekDay, value, nameof(WeekDay)); }
        }

        protected ScheduledEvent(ScheduledEventType type) {
            _type = type;
        }

        /// <summary>
        /// The read order must match the write order in Write field for field, or every value after
        /// a mismatch is misread.
        /// </summary>
        protected override void Read(IReader reader) {
            base.Read(reader);
            _isActive = reader.ReadBoolean();
            _monthDay = reader.ReadByteNull();
            _time = reader.ReadTimeSpan();
            // The weekday travels as a nullable Int32 and is cast back, so a null weekday stays
            // null.
            _weekDay = (DayOfWeek?) reader.ReadInt32Null();
        }

        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteBoolean(_isActive);
            writer.WriteByteNull(_monthDay);
            writer.WriteTimeSpan(_time);
            writer.WriteInt32Null((int?) _weekDay);
        }
    }
}
