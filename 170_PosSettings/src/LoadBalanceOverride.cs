/*
 * Describes a named override that applies on selected days and between a start and end time, and
 * lists the kitchen views and the obsolete kitchen displays it covers. Scalar settings use backing
 * fields with SetProperty, while the two lists are plain auto-properties. Write emits the two
 * flags, the optional days, end and start times, then each list as a count followed by its
 * entries, and Read consumes the same sequence.
 */
namespace Pos.Settings
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class LoadBalanceOverride : NamedSettingsObject
    {

        /// <summary>
        /// Both lists start empty, so a new override writes two counts of 0.
        /// </summary>
        public LoadBalanceOverride()
        {
            KitchenDisplays = new System.Collections.Generic.List<KitchenTerminalDisplay>();
            KitchenViews = new System.Collections.Generic.List<KitchenQueueKitchenView>();
        }
        private bool _availableSelectTimes;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AvailableSelectDays
        {
            get
            {
                return _availableSelectDays;
            }
            set
            {
                SetProperty(ref _availableSelectDays, value, "AvailableSelectDays");
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AvailableSelectTimes
        {
            get
            {
                return _availableSelectTimes;
            }
            set
            {
                SetProperty(ref _availableSelectTimes, value, "AvailableSelectTimes");
            }
        }
        private bool _availableSelectDays;
        /// <summary>
        /// Nullable, and stored as a nullable byte. The cast to byte? keeps only the low 8 bits of
        /// a wider underlying value.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Days? DaysAvailable
        {
            get
            {
                return _daysAvailable;
            }
            set
            {
                SetProperty(ref _daysAvailable, value, "DaysAvailable");
            }
        }
        private Pos.Settings.Days? _daysAvailable;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan? EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                SetProperty(ref _endTime, value, "EndTime");
            }
        }
        private System.TimeSpan? _endTime;
        /// <summary>
        /// Obsolete, but still written and read as its own count-prefixed list before KitchenViews.
        /// Removing it from one method only would misalign the views list.
        /// </summary>
        [System.ObsoleteAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Pos.Settings.KitchenTerminalDisplay> KitchenDisplays { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Pos.Settings.KitchenQueueKitchenView> KitchenViews { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan? StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                SetProperty(ref _startTime, value, "StartTime");
            }
        }
        private System.TimeSpan? _startTime;
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            // The times flag comes before the days flag in the stream, the reverse of declaration
            // order. Both are booleans, so swapping them would exchange the two settings
            // unnoticed.
            _availableSelectTimes = reader.ReadBoolean();
            _availableSelectDays = reader.ReadBoolean();
            _daysAvailable = (Pos.Settings.Days?)reader.ReadByteNull();
            // End time is read before start time, matching Write.
            _endTime = reader.ReadTimeSpanNull();
            _startTime = reader.ReadTimeSpanNull();

            // Each list is a 32-bit count followed by that many objects, and the count presizes
            // the list; a negative count makes the List constructor throw. For example, one
            // display and two views give count 1, one object, count 2, two objects.
            int kitchenDisplaysLength = reader.ReadInt32();
            KitchenDisplays = new System.Collections.Generic.List<KitchenTerminalDisplay>(kitchenDisplaysLength);
            for (int kitchenDisplaysIndex = 0; kitchenDisplaysIndex < kitchenDisplaysLength; kitchenDisplaysIndex++)
            {
                var kitchenDisplaysField = reader.ReadObject<KitchenTerminalDisplay>();
                KitchenDisplays.Add(kitchenDisplaysField);
            }

            int kitchenViewsLength = reader.ReadInt32();
            KitchenViews = new System.Collections.Generic.List<KitchenQueueKitchenView>(kitchenViewsLength);
            for (int kitchenViewsIndex = 0; kitchenViewsIndex < kitchenViewsLength; kitchenViewsIndex++)
            {
                var kitchenViewsField = reader.ReadObject<KitchenQueueKitchenView>();
                KitchenViews.Add(kitchenViewsField);
            }
        }

        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(_availableSelectTimes);
            writer.WriteBoolean(_availableSelectDays);
            writer.WriteByteNull((byte?)_daysAvailable);
            writer.WriteTimeSpanNull(_endTime);
            writer.WriteTimeSpanNull(_startTime);

            // Count is read from each list directly, so both lists must be non-null here. The
            // constructor and Read both leave list instances in place.
            writer.WriteInt32(KitchenDisplays.Count);
            foreach (var kitchenDisplaysField in KitchenDisplays)
            {
                writer.WriteObject(kitchenDisplaysField);
            }

            writer.WriteInt32(KitchenViews.Count);
            foreach (var kitchenViewsField in KitchenViews)
            {
                writer.WriteObject(kitchenViewsField);
            }
        }
    }
}
