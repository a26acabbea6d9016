/*
 * Holds the settings of one destination as private fields behind properties, plus a kitchen color
 * and two lists of allowed delivery zones and postal codes. It is a named settings object with an
 * active flag. Most setters pass the change to the inherited SetProperty. Read and Write override
 * the base binary hooks: each handles the base data first, then every scalar field in one fixed
 * order, then the color, then each list as a count followed by that many objects. The two methods
 * must stay exact mirrors, because Read takes values purely by their position in the stream.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	///     Destinations are entities to which tendered orders are sent to 
	/// </summary>
	[DataContractAttribute]
	public class Destination : NamedSettingsObject, IActiveStatus
	{
        #region Fields 

        /// <summary>
        /// Backing fields for the SetProperty-based properties. Read assigns them directly, so
        /// loading from a stream does not go through the setters.
        /// </summary>
        private Boolean _allItems;
        private Boolean _autoCloseFutureOrders;
        private Boolean _autoPrintCreditVouchers;
        /// <summary>
        /// Nullable. Read and Write use the Int32Null pair, so a null value is kept through a round
        /// trip rather than turning into 0.
        /// </summary>
        private Int32? _autoPrintPrinterId;
        /// <summary>
        /// Stored in the stream as a single byte (cast in Write, cast back in Read), so only enum
        /// values from 0 to 255 round-trip unchanged.
        /// </summary>
        private AutoPrintType _autoPrintType;
        /// <summary>
        /// Byte? holds 0 to 255 or null, and the ByteNull read/write pair keeps that null distinct
        /// from 0.
        /// </summary>
        private Byte? _deliveryMinutes;
        /// <summary>
        /// This and the other string fields carry the SerializeNull attribute, and in the binary
        /// Read/Write they all use the nullable string pair.
        /// </summary>
        [SerializeNullAttribute]
        private String _description;
        [SerializeNullAttribute]
        private String _indicator;
        private Boolean _isActive;
        private Boolean _isDelivery;
        [SerializeNullAttribute]
        private String _kitchenChitHeader;
        [SerializeNullAttribute]
        private String _kitchenDescription;
        private Boolean _limitByDeliveryZone;
        private Boolean _limitByPostalCode;
        /// <summary>
        /// Nullable, so null stays distinct from a zero minimum and is kept through
        /// WriteDecimalNull/ReadDecimalNull.
        /// </summary>
        private Decimal? _orderMinimum;
        [SerializeNullAttribute]
        private String _partyLabelOverride;
        private Boolean _promptOrderConfirmationDisplay;
        [SerializeNullAttribute]
        private String _seatLabelOverride;
        private Boolean _suppressBarcode;
        private Boolean _tipAndSignatureDialogEnabled;
        
        #endregion

        #region Properties 

        /// <summary>
        /// Each property follows the same pattern: the getter returns the backing field, and the
        /// setter passes that field by ref along with the property's name as a string. The compiler
        /// does not check that string, so renaming the property means editing it too.
        /// </summary>
        [DataMemberAttribute]
        public Boolean AllItems
        {
            get { return _allItems; }
            set { SetProperty(ref _allItems, value, "AllItems"); }
        }

        [DataMemberAttribute]
        public Boolean AutoCloseFutureOrders
        {
            get { return _autoCloseFutureOrders; }
            set { SetProperty(ref _autoCloseFutureOrders, value, "AutoCloseFutureOrders"); }
        }

        [DataMemberAttribute]
        public Boolean AutoPrintCreditVouchers
        {
            get { return _autoPrintCreditVouchers; }
            set { SetProperty(ref _autoPrintCreditVouchers, value, "AutoPrintCreditVouchers"); }
        }

        [DataMemberAttribute]
        public Int32? AutoPrintPrinterId
        {
            get { return _autoPrintPrinterId; }
            set { SetProperty(ref _autoPrintPrinterId, value, "AutoPrintPrinterId"); }
        }

        [DataMemberAttribute]
        public AutoPrintType AutoPrintType
        {
            get { return _autoPrintType; }
            set { SetProperty(ref _autoPrintType, value, "AutoPrintType"); }
        }

        [DataMemberAttribute]
        public Byte? DeliveryMinutes
        {
            get { return _deliveryMinutes; }
            set { SetProperty(ref _deliveryMinutes, value, "DeliveryMinutes"); }
        }

        [DataMemberAttribute]
        public String Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, "Description"); }
        }

        [DataMemberAttribute]
        public String Indicator
        {
            get { return _indicator; }
            set { SetProperty(ref _indicator, value, "Indicator"); }
        }

        [DataMemberAttribute]
        public Boolean IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, "IsActive"); }
        }

        [DataMemberAttribute]
        public Boolean IsDelivery
        {
            get { return _isDelivery; }
            set { SetProperty(ref _isDelivery, value, "IsDelivery"); }
        }

        [DataMemberAttribute]
        public String KitchenChitHeader
        {
            get { return _kitchenChitHeader; }
            set { SetProperty(ref _kitchenChitHeader, value, "KitchenChitHeader"); }
        }

        [DataMemberAttribute]
        public String KitchenDescription
        {
            get { return _kitchenDescription; }
            set { SetProperty(ref _kitchenDescription, value, "KitchenDescription"); }
        }

        /// <summary>
        /// An auto-property, so unlike most others it bypasses SetProperty. Only the constructor
        /// and Read give it a value here.
        /// </summary>
        [DataMemberAttribute]
        public Color KitchenVideoColor { get; set; }

        [DataMemberAttribute]
        public Boolean LimitByDeliveryZone
        {
            get { return _limitByDeliveryZone; }
            set { SetProperty(ref _limitByDeliveryZone, value, "LimitByDeliveryZone"); }
        }

        [DataMemberAttribute]
        public Boolean LimitByPostalCode
        {
            get { return _limitByPostalCode; }
            set { SetProperty(ref _limitByPostalCode, value, "LimitByPostalCode"); }
        }

        [DataMemberAttribute]
        public Decimal? OrderMinimum
        {
            get { return _orderMinimum; }
            set { SetProperty(ref _orderMinimum, value, "OrderMinimum"); }
        }

        [DataMemberAttribute]
        public String PartyLabelOverride
        {
            get { return _partyLabelOverride; }
            set { SetProperty(ref _partyLabelOverride, value, "PartyLabelOverride"); }
        }

        [DataMemberAttribute]
        public Boolean PromptOrderConfirmationDisplay
        {
            get { return _promptOrderConfirmationDisplay; }
            set { SetProperty(ref _promptOrderConfirmationDisplay, value, "PromptOrderConfirmationDisplay"); }
        }

        [DataMemberAttribute]
        public String SeatLabelOverride
        {
            get { return _seatLabelOverride; }
            set { SetProperty(ref _seatLabelOverride, value, "SeatLabelOverride"); }
        }

        [DataMemberAttribute]
        public Boolean SuppressBarcode
        {
            get { return _suppressBarcode; }
            set { SetProperty(ref _suppressBarcode, value, "SuppressBarcode"); }
        }

        [DataMemberAttribute]
        public Boolean TipAndSignatureDialogEnabled
        {
            get { return _tipAndSignatureDialogEnabled; }
            set { SetProperty(ref _tipAndSignatureDialogEnabled, value, "TipAndSignatureDialogEnabled"); }
        }

        /// <summary>
        /// Has a public setter. Read replaces the whole list instance rather than adding to the
        /// existing one. Write reads Count, so the list must be non-null when Write runs.
        /// </summary>
        [DataMemberAttribute]
        public List<DestinationDeliveryZone> ValidDeliveryZones { get; set; }

        /// <summary>
        /// Follows the same rules as ValidDeliveryZones: Read replaces it and Write needs it
        /// non-null.
        /// </summary>
        [DataMemberAttribute]
        public List<DestinationPostalCode> ValidPostalCodes { get; set; }
        
		#endregion

        #region Constructors 

        /// <summary>
        /// Gives the color its default and both lists empty instances, so Write can take Count on a
        /// fresh object. The scalar fields keep their type defaults: false, null, zero, or the
        /// enum's zero value.
        /// </summary>
        public Destination()
        {
            KitchenVideoColor = DefaultKitchenVideoColor;
            ValidDeliveryZones = new List<DestinationDeliveryZone>();
            ValidPostalCodes = new List<DestinationPostalCode>();
        }
        #endregion

        #region Methods 

        /// <summary>
        /// Restores state in exactly the order Write emits it: base data, then the 20 scalar
        /// fields, then the color, delivery zones and postal codes.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _allItems = reader.ReadBoolean();
            _autoCloseFutureOrders = reader.ReadBoolean();
            _autoPrintCreditVouchers = reader.ReadBoolean();
            _autoPrintPrinterId = reader.ReadInt32Null();
            // The byte is cast straight to the enum with no range check, so an unknown byte
            // becomes an undefined AutoPrintType value rather than an error.
            _autoPrintType = (AutoPrintType)reader.ReadByte();
            _deliveryMinutes = reader.ReadByteNull();
            _description = reader.ReadStringNull();
            _indicator = reader.ReadStringNull();
            _isActive = reader.ReadBoolean();
            _isDelivery = reader.ReadBoolean();
            _kitchenChitHeader = reader.ReadStringNull();
            _kitchenDescription = reader.ReadStringNull();
            _limitByDeliveryZone = reader.ReadBoolean();
            _limitByPostalCode = reader.ReadBoolean();
            _orderMinimum = reader.ReadDecimalNull();
            _partyLabelOverride = reader.ReadStringNull();
            _promptOrderConfirmationDisplay = reader.ReadBoolean();
            _seatLabelOverride = reader.ReadStringNull();
            _suppressBarcode = reader.ReadBoolean();
            _tipAndSignatureDialogEnabled = reader.ReadBoolean();

            // The color is read as a nested object after all scalar fields, matching its position
            // in Write.
            KitchenVideoColor = reader.ReadObject<Color>();
            // Each list is prefixed by its element count. For example, a count of 2 means exactly
            // two DestinationDeliveryZone objects follow before the postal-code count. A negative
            // count makes the List constructor throw ArgumentOutOfRangeException.
            Int32 count = reader.ReadInt32();
            // The count also serves as the initial capacity, and the new list replaces the
            // instance the constructor created.
            ValidDeliveryZones = new List<DestinationDeliveryZone>(count);
            for (Int32 i = 0; i < count; i++)
            {
                DestinationDeliveryZone item = reader.ReadObject<DestinationDeliveryZone>();
                ValidDeliveryZones.Add(item);
            }

            // The count variable is reused for the second list, whose count starts right after the
            // last delivery zone.
            count = reader.ReadInt32();
            ValidPostalCodes = new List<DestinationPostalCode>(count);
            for (Int32 i = 0; i < count; i++)
            {
                DestinationPostalCode item = reader.ReadObject<DestinationPostalCode>();
                ValidPostalCodes.Add(item);
            }
        }

        /// <summary>
        /// Emits the layout Read expects. Adding, removing or reordering a value here without the
        /// same change in Read shifts every value after it.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(_allItems);
            writer.WriteBoolean(_autoCloseFutureOrders);
            writer.WriteBoolean(_autoPrintCreditVouchers);
            writer.WriteInt32Null(_autoPrintPrinterId);
            writer.WriteByte((Byte)_autoPrintType);
            writer.WriteByteNull(_deliveryMinutes);
            writer.WriteStringNull(_description);
            writer.WriteStringNull(_indicator);
            writer.WriteBoolean(_isActive);
            writer.WriteBoolean(_isDelivery);
            writer.WriteStringNull(_kitchenChitHeader);
            writer.WriteStringNull(_kitchenDescription);
            writer.WriteBoolean(_limitByDeliveryZone);
            writer.WriteBoolean(_limitByPostalCode);
            writer.WriteDecimalNull(_orderMinimum);
            writer.WriteStringNull(_partyLabelOverride);
            writer.WriteBoolean(_promptOrderConfirmationDisplay);
            writer.WriteStringNull(_seatLabelOverride);
            writer.WriteBoolean(_suppressBarcode);
            writer.WriteBoolean(_tipAndSignatureDialogEnabled);

            writer.WriteObject(KitchenVideoColor);
            // The delivery-zone count goes first. With no zones this writes a single Int32 0, and
            // the postal codes follow immediately.
            writer.WriteInt32(ValidDeliveryZones.Count);
            foreach (DestinationDeliveryZone item in ValidDeliveryZones)
            {
                writer.WriteObject(item);
            }

            // With three postal codes this writes Int32 3 followed by three postal-code objects,
            // which is what the second loop in Read consumes.
            writer.WriteInt32(ValidPostalCodes.Count);
            foreach (DestinationPostalCode item in ValidPostalCodes)
            {
                writer.WriteObject(item);
            }
        }
        #endregion

        #region Static Fields 

        /// <summary>
        /// Despite its region name, this is an expression-bodied property. Every access builds a
        /// new Color with all four components set to 255 rather than sharing one instance.
        /// </summary>
        private static Color DefaultKitchenVideoColor => new Color(255, 255, 255, 255);
        #endregion
    }
}
