/*
 * Holds settings for orders placed ahead of time: enablement flags, an optional lane, day and
 * minute limits, a deposit percent, a send time, nested confirmation and reminder options,
 * customer field options, and three lists of destinations and lead or prep time thresholds. Scalar
 * properties assign through SetProperty, while the field options and lists are plain
 * auto-properties. Read and Write walk the same sequence: base fields, then scalars and nested
 * options, then the two field option objects, then each list as a 32-bit count followed by its
 * items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class FutureOrderingOptions : OwnedSettingsObject
    {
        private bool _allowFutureDateOrdering;

        private OrderConfirmationOptions _confirmation;
        private bool _isEnabled;
        private int? _laneId;
        /// <summary>
        /// The three limits are 16-bit, so each holds at most 32767; for minutes that is about 22
        /// days.
        /// </summary>
        private short _maximumDaysInAdvance;
        private short _minimumLeadMinutes;
        private short _minimumPrepMinutes;

        private OrderReminderOptions _reminder;
        private bool _prePayPhoneOrders;
        /// <summary>
        /// Stored and serialized as a single byte, so the percent ranges from 0 to 255, and nothing
        /// here caps it at 100.
        /// </summary>
        private byte _requiredDepositPercent;
        private SendTime _sendTime;


        [DataMember]
        public bool AllowFutureDateOrdering
        {
            get { return _allowFutureDateOrdering; }
            set { SetProperty(ref _allowFutureDateOrdering, value, "AllowFutureDateOrdering"); }
        }

        [DataMember]
        public OrderConfirmationOptions Confirmation
        {
            get { return _confirmation; }
            set { SetProperty(ref _confirmation, value, "Confirmation"); }
        }

        /// <summary>
        /// These two properties and the three lists bypass SetProperty, so assigning them goes
        /// straight to the auto-property.
        /// </summary>
        [DataMember]
        public CustomerFieldOptions CustomerDisplayFields { get; set; }

        [DataMember]
        public CustomerFieldOptions CustomerRequiredFields { get; set; }

        [DataMember]
        public List<OnlineOrderingDestination> Destinations { get; set; }

        [DataMember]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value, "IsEnabled"); }
        }

        [DataMember]
        public int? LaneId
        {
            get { return _laneId; }
            set { SetProperty(ref _laneId, value, "LaneId"); }
        }

        [DataMember]
        public short MaximumDaysInAdvance
        {
            get { return _maximumDaysInAdvance; }
            set { SetProperty(ref _maximumDaysInAdvance, value, "MaximumDaysInAdvance"); }
        }

        [DataMember]
        public short MinimumLeadMinutes
        {
            get { return _minimumLeadMinutes; }
            set { SetProperty(ref _minimumLeadMinutes, value, "MinimumLeadMinutes"); }
        }

        [DataMember]
        public short MinimumPrepMinutes
        {
            get { return _minimumPrepMinutes; }
            set { SetProperty(ref _minimumPrepMinutes, value, "MinimumPrepMinutes"); }
        }

        [DataMember]
        public bool PrePayPhoneOrders
        {
            get { return _prePayPhoneOrders; }
            set { SetProperty(ref _prePayPhoneOrders, value, "PrePayPhoneOrders"); }
        }

        [DataMember]
        public List<LeadTimeThreshold> LeadTimeThresholds { get; set; }

        [DataMember]
        public List<PrepTimeThreshold> PrepTimeThresholds { get; set; }

        [DataMember]
        public OrderReminderOptions Reminder
        {
            get { return _reminder; }
            set { SetProperty(ref _reminder, value, "Reminder"); }
        }

        [DataMember]
        public byte RequiredDepositPercent
        {
            get { return _requiredDepositPercent; }
            set { SetProperty(ref _requiredDepositPercent, value, "RequiredDepositPercent"); }
        }

        [DataMember]
        public SendTime SendTime
        {
            get { return _sendTime; }
            set { SetProperty(ref _sendTime, value, "SendTime"); }
        }


        /// <summary>
        /// Write reads Count on each list, so the lists must not be null; the constructor gives a
        /// fresh instance empty ones, along with the nested option objects.
        /// </summary>
        public FutureOrderingOptions()
        {
            Confirmation = new OrderConfirmationOptions();
            CustomerDisplayFields = new CustomerFieldOptions();
            CustomerRequiredFields = new CustomerFieldOptions();
            Destinations = new List<OnlineOrderingDestination>();
            LeadTimeThresholds = new List<LeadTimeThreshold>();
            PrepTimeThresholds = new List<PrepTimeThreshold>();
            Reminder = new OrderReminderOptions();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Each line here has a twin at the same position in Write, and reordering one side
            // only would misread every later field.
            _allowFutureDateOrdering = reader.ReadBoolean();

            _confirmation = reader.ReadObject<OrderConfirmationOptions>();
            _isEnabled = reader.ReadBoolean();
            _laneId = reader.ReadInt32Null();
            _maximumDaysInAdvance = reader.ReadInt16();
            _minimumLeadMinutes = reader.ReadInt16();
            _minimumPrepMinutes = reader.ReadInt16();
            _reminder = reader.ReadObject<OrderReminderOptions>();
            _prePayPhoneOrders = reader.ReadBoolean();
            _requiredDepositPercent = reader.ReadByte();
            // SendTime travels as one byte, so its enum values must fit in 0 to 255.
            _sendTime = (SendTime)reader.ReadByte();

            CustomerDisplayFields = reader.ReadObject<CustomerFieldOptions>();
            CustomerRequiredFields = reader.ReadObject<CustomerFieldOptions>();

            // Each list is read as a 32-bit count followed by that many objects, and the count
            // also presets the capacity. A count of 3 gives a list of capacity 3 filled by three
            // ReadObject calls, while a negative count makes the List constructor throw.
            Int32 destinationsCount = reader.ReadInt32();
            Destinations = new List<OnlineOrderingDestination>(destinationsCount);
            for (Int32 i = 0; i < destinationsCount; i++)
            {
                var destination = reader.ReadObject<OnlineOrderingDestination>();
                Destinations.Add(destination);
            }

            // Lead thresholds use the same count-then-items pattern and must follow the
            // destinations, because Write emits the lists in this order.
            Int32 leadTimeThresholdsCount = reader.ReadInt32();
            LeadTimeThresholds = new List<LeadTimeThreshold>(leadTimeThresholdsCount);
            for (Int32 i = 0; i < leadTimeThresholdsCount; i++)
            {
                var threshold = reader.ReadObject<LeadTimeThreshold>();
                LeadTimeThresholds.Add(threshold);
            }

            // Prep thresholds come last in the stream, so new fields must be added at the same
            // place in both methods.
            Int32 prepTimeThresholdsCount = reader.ReadInt32();
            PrepTimeThresholds = new List<PrepTimeThreshold>(prepTimeThresholdsCount);
            for (Int32 i = 0; i < prepTimeThresholdsCount; i++)
            {
                var threshold = reader.ReadObject<PrepTimeThreshold>();
                PrepTimeThresholds.Add(threshold);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(_allowFutureDateOrdering);

            writer.WriteObject(_confirmation);
            writer.WriteBoolean(_isEnabled);
            writer.WriteInt32Null(_laneId);
            writer.WriteInt16(_maximumDaysInAdvance);
            writer.WriteInt16(_minimumLeadMinutes);
            writer.WriteInt16(_minimumPrepMinutes);
            writer.WriteObject(_reminder);
            writer.WriteBoolean(_prePayPhoneOrders);
            writer.WriteByte(_requiredDepositPercent);
            // The enum is narrowed to one byte here, and Read widens it back with a cast.
            writer.WriteByte((byte)_sendTime);

            writer.WriteObject(CustomerDisplayFields);
            writer.WriteObject(CustomerRequiredFields);

            // Each list's current Count is written before its items to give Read the loop bound it
            // expects, so an empty list writes just a zero.
            writer.WriteInt32(Destinations.Count);
            foreach (var destination in Destinations)
            {
                writer.WriteObject(destination);
            }

            writer.WriteInt32(LeadTimeThresholds.Count);
            foreach (var threshold in LeadTimeThresholds)
            {
                writer.WriteObject(threshold);
            }

            writer.WriteInt32(PrepTimeThresholds.Count);
            foreach (var threshold in PrepTimeThresholds)
            {
                writer.WriteObject(threshold);
            }
        }
    }
}
