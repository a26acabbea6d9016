using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    #region SystemOptions Class

    /// <summary>
    /// Contains all system level options that are settable and used throughout the syrator system.
    /// </summary>
    /// <CodeBehind Path="Settings/_CodeBehind/SystemOptions.cs"/>
    [DataContract]
    public class SystemOptions : OwnedSettingsObject
    {
        private CallerIdOptions _callerId;
        private bool _enableMessageBoxTouchToDismiss;
        private TimeSpan _endOfDayTime;
        private bool _is24HourOperation;
        public bool _persistKDSOrders;
        private LocationType _locationType;

        private OnPremisePagingOptions _onPremisePaging;
        private List<OrderConfirmationDisplayOptions> _orderConfirmationDisplays;

        private DriveThruTimerOptions _driveThruTimer;
        private int _tenderId;
        private bool _useHomeScreen;

        /// <inheritdoc />
        public SystemOptions()
        {
            // Nested options and the list start non-null because Write calls WriteObject on them
            // and reads the list's Count without a null check.
            _callerId = new CallerIdOptions();
            _onPremisePaging = new OnPremisePagingOptions();
            _orderConfirmationDisplays = new List<OrderConfirmationDisplayOptions>();
            _driveThruTimer = new DriveThruTimerOptions();
        }

        /// <summary>
        /// Gets or sets all caller id options.
        /// </summary>
        [DataMember]
        public CallerIdOptions CallerId
        {
            get => _callerId;
            set => SetProperty(ref _callerId, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether a message box pop-up is touch-enabled and can be dismissed with a touch.
        /// </summary>
        [DataMember]
        public bool EnableMessageBoxTouchToDismiss
        {
            get => _enableMessageBoxTouchToDismiss;
            set => SetProperty(ref _enableMessageBoxTouchToDismiss, value);
        }

        /// <summary>
        /// Gets or sets the time at which end of day occurs.
        /// </summary>
        [DataMember]
        public TimeSpan EndOfDayTime
        {
            get => _endOfDayTime;
            set => SetProperty(ref _endOfDayTime, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not this facility is a 24 hour operation.
        /// </summary>
        [DataMember]
        public bool Is24HourOperation
        {
            get => _is24HourOperation;
            set => SetProperty(ref _is24HourOperation, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether KDS should persist sent orders after a business day.
        /// </summary>
        [DataMember]
        public bool PersistKDSOrders
        {
            get => _persistKDSOrders;
            set => SetProperty(ref _persistKDSOrders, value);
        }

        /// <summary>
        /// Gets or sets the type of facility this is (Dine In, Quick Service, etc.).
        /// </summary>
        [DataMember]
        public LocationType LocationType
        {
            get => _locationType;
            set => SetProperty(ref _locationType, value);
        }

        /// <summary>
        /// Gets or sets all On Premise Paging options.
        /// </summary>
        [DataMember]
        public OnPremisePagingOptions OnPremisePaging
        {
            get => _onPremisePaging;
            set => SetProperty(ref _onPremisePaging, value);
        }

        /// <summary>
        /// Gets or sets the order confirmation displays.
        /// </summary>
        [DataMember]
        public List<OrderConfirmationDisplayOptions> OrderConfirmationDisplays
        {
            get => _orderConfirmationDisplays;
            set => SetProperty(ref _orderConfirmationDisplays, value);
        }

        /// <summary>
        /// Gets or sets the drive thru timer options.
        /// </summary>
        [DataMember]
        public DriveThruTimerOptions DriveThruTimer
        {
            get => _driveThruTimer;
            set => SetProperty(ref _driveThruTimer, value);
        }

        /// <summary>
        /// Gets or sets the primary tender ID.
        /// </summary>
        [DataMember]
        public int TenderId
        {
            get => _tenderId;
            set => SetProperty(ref _tenderId, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to use the home screen.
        /// </summary>
        [DataMember]
        public bool UseHomeScreen
        {
            get => _useHomeScreen;
            set => SetProperty(ref _useHomeScreen, value);
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // Fields are read in the same order Write produces them, after the fields of the base
            // class; any mismatch shifts every later value.
            base.Read(reader);
            // Direct field assignment skips SetProperty, so no change notification is raised while
            // loading.
            _callerId = reader.ReadObject<CallerIdOptions>();
            _enableMessageBoxTouchToDismiss = reader.ReadBoolean();
            // EndOfDayTime is a TimeSpan, stored with the reader's own TimeSpan format rather than
            // as a clock time.
            _endOfDayTime = reader.ReadTimeSpan();
            _is24HourOperation = reader.ReadBoolean();
            _persistKDSOrders = reader.ReadBoolean();
            _locationType = (LocationType)reader.ReadByte();
            _onPremisePaging = reader.ReadObject<OnPremisePagingOptions>();
            // The displays are stored as an Int32 count followed by that many objects, each
            // carrying its own nested list of eligible terminals.
            var count = reader.ReadInt32();
            // A fresh list replaces the current one, so a list held by a caller is no longer the
            // one the object uses.
            _orderConfirmationDisplays = new List<OrderConfirmationDisplayOptions>(count);
            for (var i = 0; i < count; ++i)
            {
                var orderConfirmationDisplaysItem = reader.ReadObject<OrderConfirmationDisplayOptions>();
                _orderConfirmationDisplays.Add(orderConfirmationDisplaysItem);
            }

            _driveThruTimer = reader.ReadObject<DriveThruTimerOptions>();
            _tenderId = reader.ReadInt32();
            _useHomeScreen = reader.ReadBoolean();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // This must stay in step with Read, including base.Write first.
            base.Write(writer);
            writer.WriteObject(_callerId);
            writer.WriteBoolean(_enableMessageBoxTouchToDismiss);
            writer.WriteTimeSpan(_endOfDayTime);
            writer.WriteBoolean(_is24HourOperation);
            writer.WriteBoolean(_persistKDSOrders);
            writer.WriteByte((byte)_locationType);
            writer.WriteObject(_onPremisePaging);
            // A null OrderConfirmationDisplays, which the property setter allows, would throw
            // here.
            writer.WriteInt32(_orderConfirmationDisplays.Count);
            foreach (var orderConfirmationDisplaysItem in _orderConfirmationDisplays)
            {
                writer.WriteObject(orderConfirmationDisplaysItem);
            }

            writer.WriteObject(_driveThruTimer);
            writer.WriteInt32(_tenderId);
            writer.WriteBoolean(_useHomeScreen);
        }
    }

    #endregion
}
