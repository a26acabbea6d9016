using System;
using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// Encapsulates system and channel specific configuration options.
    /// </summary>
    [Serializable]
    public class SystemOptions : ISerialize, IXmlSerialize {
        /// <summary>
        /// Retrieve or assign caller ID information.
        /// </summary>
        public CallerIdOptions CallerId { get; set; }

        /// <summary>
        /// Retrieve or assign the time of day (hours, minutes, seconds and milliseconds) when the end of the business day is designated to occur.
        /// At this time the current business day is completed and a new business day is started.
        /// </summary>
        [XmlSerializeDefault("DateTime.MinValue")]
        [XmlSerializeTimeAttribute]
        public DateTime EndOfDayTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable message box touch to dismiss].
        /// </summary>
        /// <value><c>true</c> if [enable message box touch to dismiss]; otherwise, <c>false</c>.</value>
        [XmlSerializeDefault("false")]
        public bool EnableMessageBoxTouchToDismiss { get; set; }

        /// <summary>
        /// Retrieve or assign external kitchen information.
        /// </summary>
        public ExternalKitchenOptions ExternalKitchen { get; set; }

        /// <summary>
        /// Retrieve or assign on-premise paging information.
        /// </summary>
        public OnPremisePagingOptions OnPremisePaging { get; set; }

        /// <summary>
        /// Retrieve or assign external kitchen video display information.
        /// </summary>
        public OrderConfirmationDisplayOptionsList OrderConfirmationDisplays { get; set; }

        /// <summary>
        /// Retrieve or assign drive thru timer configuration information.
        /// </summary>
        public DriveThruTimerOptions DriveThruTimer { get; set; }

        /// <summary>
        /// Retrieve a flag that indicates whether the channel is configured as a quick service operation.
        /// </summary>
        public bool IsQuickService { get { return LocationType == LocationType.QuickService; } }

        /// <summary>
        /// Retrieve a flag that indicates whether the channel is configured as a table service operation.
        /// </summary>
        public bool IsTableService { get { return LocationType == LocationType.TableService; } }

        /// <summary>
        /// Retrieve or assign a flag that indicates whether the channel is configured to operate at all hours.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool Is24HourOperation { get; set; }

        /// <summary>
        /// Retrieve or assign a flag that indicates whether to persist kds orders to the database after they have been completed.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool PersistKDSOrders { get; set; }

        /// <summary>
        /// Retrieve or assign location type (Quick Service or Table Service).
        /// </summary>
        public LocationType LocationType { get; set; }

        /// <summary>
        /// Retrieve or assign the default tender ID to charge for taxes on revenue.
        /// </summary>
        public int TenderId { get; set; }

        /// <summary>
        /// Retrieve or assign a flag that specifies whether a menu is Order Entry or Order Display
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool UseHomeScreen { get; set; }

        /// <summary>
        /// Create a new instance of the Options class and initialize it with default values.
        /// </summary>
        public SystemOptions() {
            // Nested option groups are created up front so a missing XML element keeps a usable
            // default object instead of null.
            this.CallerId = new CallerIdOptions();
            this.ExternalKitchen = new ExternalKitchenOptions();
            this.OnPremisePaging = new OnPremisePagingOptions();
            this.OrderConfirmationDisplays = new OrderConfirmationDisplayOptionsList();
            this.DriveThruTimer = new DriveThruTimerOptions();
        }

        #region ISerializable Members
        /// <summary>
        /// The binary layout is positional, and Write must emit the same sequence: caller ID,
        /// end-of-day time, message flag, four nested groups, two flags, location type, tender,
        /// home screen.
        /// </summary>
        void ISerialize.Read(IReader reader) {
            this.CallerId = reader.ReadObject<CallerIdOptions>();
            this.EndOfDayTime = reader.ReadDateTime();
            this.EnableMessageBoxTouchToDismiss = reader.ReadBoolean();
            this.ExternalKitchen = reader.ReadObject<ExternalKitchenOptions>();
            this.OnPremisePaging = reader.ReadObject<OnPremisePagingOptions>();
            this.OrderConfirmationDisplays = reader.ReadObject<OrderConfirmationDisplayOptionsList>();
            this.DriveThruTimer = reader.ReadObject<DriveThruTimerOptions>();
            this.Is24HourOperation = reader.ReadBoolean();
            this.PersistKDSOrders = reader.ReadBoolean();
            // LocationType is stored in one signed byte, so its values must fit in -128 to 127 to
            // round-trip.
            this.LocationType = (LocationType)reader.ReadSByte();
            this.TenderId = reader.ReadInt32();
            this.UseHomeScreen = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteObject(this.CallerId);
            writer.WriteDateTime(this.EndOfDayTime);
            writer.WriteBoolean(this.EnableMessageBoxTouchToDismiss);
            writer.WriteObject(this.ExternalKitchen);
            writer.WriteObject(this.OnPremisePaging);
            writer.WriteObject(this.OrderConfirmationDisplays);
            writer.WriteObject(this.DriveThruTimer);
            writer.WriteBoolean(this.Is24HourOperation);
            writer.WriteBoolean(this.PersistKDSOrders);
            writer.WriteSByte((sbyte)this.LocationType);
            writer.WriteInt32(this.TenderId);
            writer.WriteBoolean(this.UseHomeScreen);
        }
        #endregion

        #region IXmlSerializable Members
        void IXmlSerialize.Read(IXmlReader reader) {
            this.CallerId = reader.ReadObject("CallerId", this.CallerId);
            // EndOfDayTime is read as a time of day; a missing element resets it to
            // DateTime.MinValue, not the current value.
            this.EndOfDayTime = reader.ReadTime("EndOfDayTime", DateTime.MinValue);
            this.EnableMessageBoxTouchToDismiss = reader.ReadBoolean("EnableMessageBoxTouchToDismiss", false);
            this.ExternalKitchen = reader.ReadObject("ExternalKitchen", this.ExternalKitchen);
            this.OnPremisePaging = reader.ReadObject("OnPremisePaging", this.OnPremisePaging);
            this.OrderConfirmationDisplays = reader.ReadObject("OrderConfirmationDisplays", this.OrderConfirmationDisplays);
            this.DriveThruTimer = reader.ReadObject("DriveThruTimer", this.DriveThruTimer);
            this.Is24HourOperation = reader.ReadBoolean("Is24HourOperation", false);
            this.PersistKDSOrders = reader.ReadBoolean("PersistKDSOrders", false);
            // An absent element keeps the current location type, which on a new instance is the
            // enum's zero value.
            this.LocationType = reader.ReadEnum<LocationType>("LocationType", this.LocationType);
            this.TenderId = reader.ReadInt32("TenderId", this.TenderId);
            this.UseHomeScreen = reader.ReadBoolean("UseHomeScreen", false);
            
            #region Backwards Compatibility
            {
                // Old XML used the name EnableMsgBoxTouchToDismiss; when that element is present
                // it overrides the value read from the newer name, because this check runs last.
                if (reader.ReadString("EnableMsgBoxTouchToDismiss", null) != null) {
                    this.EnableMessageBoxTouchToDismiss = reader.ReadBoolean("EnableMsgBoxTouchToDismiss", false);
                }
            }
            #endregion
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteObject("CallerId", this.CallerId);
            // Passing DateTime.MinValue as the default matches the fallback used by Read, so an
            // unset time reads back the same.
            writer.WriteTime("EndOfDayTime", this.EndOfDayTime, DateTime.MinValue);
            writer.WriteBoolean("EnableMessageBoxTouchToDismiss", this.EnableMessageBoxTouchToDismiss, false);
            writer.WriteObject("ExternalKitchen", this.ExternalKitchen);
            writer.WriteObject("OnPremisePaging", this.OnPremisePaging);
            writer.WriteObject("OrderConfirmationDisplays", this.OrderConfirmationDisplays);
            writer.WriteObject("DriveThruTimer", this.DriveThruTimer);
            writer.WriteBoolean("Is24HourOperation", this.Is24HourOperation, false);
            writer.WriteBoolean("PersistKDSOrders", this.PersistKDSOrders, false);

            // The location type is written with no default, unlike the boolean flags.
            writer.WriteEnum<LocationType>("LocationType", this.LocationType);
            
            writer.WriteInt32("TenderId", this.TenderId);
            writer.WriteBoolean("UseHomeScreen", this.UseHomeScreen, false);
        }
        #endregion
    }
}
