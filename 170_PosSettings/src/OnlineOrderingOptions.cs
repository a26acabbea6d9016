/*
 * Holds the online-ordering settings and the lists of menus, destinations and modifier codes that
 * go with them, and saves and loads them through a binary reader and writer. Each property setter
 * stores its value through SetProperty, while the list properties are plain auto-properties. Read
 * and Write must visit the same values in the same order: the base object's data first, then every
 * scalar field, then the five lists, each written as a count followed by that many objects. The
 * constructor creates all five lists empty, so a new instance can be written right away, and Read
 * replaces them with freshly built lists.
 */
namespace Pos.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    /// <summary>
    /// Online ordering options
    /// </summary>
    [DataContract]
    public class OnlineOrderingOptions : OwnedSettingsObject
    {
        #region Private Fields

        private bool _acceptOrdersWhenMasterOffline;
        private bool _allowItemNotes;
        private bool _allowMultipleModifierCodesPerItem;
        private bool _allowTips;
        private bool _cancelOrderEnabled;
        private bool _customerRequired;
        /// <summary>
        /// Nullable cutoff time, saved with the null-aware TimeSpan methods so that "no cutoff"
        /// comes back as null and not as a zero time of day.
        /// </summary>
        private TimeSpan? _dailyCutoffTime;
        [SerializeNull]
        private bool _enforceDailyCutoffTime;
        private bool _ingredientModifierCodesEnabled;
        /// <summary>
        /// Null means no in-store menu is set; saved with the null-aware Int32 methods so the null
        /// is kept in the round trip.
        /// </summary>
        private int? _inStoreMenuId;
        private bool _isVisible;
        /// <summary>
        /// Saved with WriteStringNull and loaded with ReadStringNull, so a null format string stays
        /// null after loading rather than turning into some other value.
        /// </summary>
        [SerializeNull]
        private string _itemPriceStringFormat;
        private int? _menuId;
        [SerializeNull]
        private string _mobileSkin;
        /// <summary>
        /// Saved as a single byte by Write and cast back to the enum by Read.
        /// </summary>
        private OrderPrepaymentType _orderPrepaymentType;
        /// <summary>
        /// Stored as a byte, so the setter takes values from 0 to 255 only, and Write saves exactly
        /// one byte for it.
        /// </summary>
        private byte _pickupTimeIncrement;
        private int? _sectionId;
        private bool _showDeclinedPaymentDetails;
        private bool _suggestIdealOrder;
        /// <summary>
        /// The three suggested tip percentages are shorts and are saved as Int16 values, in the
        /// order 1, 2, 3.
        /// </summary>
        private short _suggestedTipPercent1;
        private short _suggestedTipPercent2;
        private short _suggestedTipPercent3;

        #endregion

        #region Properties

        /// <summary>
        /// Enables the ability to accept online orders when master is offline
        /// </summary>
        [DataMember]
        public bool AcceptOrdersWhenMasterOffline
        {
            get { return _acceptOrdersWhenMasterOffline; }
            // Setters pass the backing field by ref to SetProperty in the base class instead of
            // assigning it directly; the other scalar properties follow the same pattern.
            set { SetProperty(ref _acceptOrdersWhenMasterOffline, value); }
        }

        /// <summary>
        /// Enables the ability to add item notes
        /// </summary>
        [DataMember]
        public bool AllowItemNotes
        {
            get { return _allowItemNotes; }
            set { SetProperty(ref _allowItemNotes, value); }
        }

        /// <summary>
        /// Enable multiple modifier codes per item
        /// </summary>
        [DataMember]
        public bool AllowMultipleModifierCodesPerItem
        {
            get { return _allowMultipleModifierCodesPerItem; }
            set { SetProperty(ref _allowMultipleModifierCodesPerItem, value); }
        }

        /// <summary>
        /// Allow the user to enter a tip amount when placing an order
        /// </summary>
        [DataMember]
        public bool AllowTips
        {
            get { return _allowTips; }
            set { SetProperty(ref _allowTips, value); }
        }

        /// <summary>
        /// Gets or sets the alternate menus
        /// </summary>
        [DataMember]
        public List<OnlineOrderingAlternateMenu> AlternateMenus { get; set; }

        /// <summary>
        /// Allow the user (or alcatraz) to cancel their order
        /// </summary>
        [DataMember]
        public bool CancelOrderEnabled
        {
            get { return _cancelOrderEnabled; }
            set { SetProperty(ref _cancelOrderEnabled, value); }
        }

        /// <summary>
        /// Whether a customer is required to place an online order
        /// </summary>
        [DataMember]
        public bool CustomerRequired
        {
            get { return _customerRequired; }
            set { SetProperty(ref _customerRequired, value); }
        }

        /// <summary>
        /// Gets or sets the daily cutoff time
        /// </summary>
        [DataMember]
        public TimeSpan? DailyCutoffTime
        {
            get { return _dailyCutoffTime; }
            set { SetProperty(ref _dailyCutoffTime, value); }
        }

        /// <summary>
        /// IsVisible destinations
        /// </summary>
        [DataMember]
        public List<OnlineOrderingDestination> Destinations { get; set; }

        /// <summary>
        /// Gets or sets whether or not to enforce daily cutoff times
        /// </summary>
        [DataMember]
        public bool EnforceDailyCutoffTime
        {
            get { return _enforceDailyCutoffTime; }
            set { SetProperty(ref _enforceDailyCutoffTime, value); }
        }

        /// <summary>
        /// Enables ingredient modifier codes
        /// </summary>
        [DataMember]
        public bool IngredientModifierCodesEnabled
        {
            get { return _ingredientModifierCodesEnabled; }
            set { SetProperty(ref _ingredientModifierCodesEnabled, value); }
        }

        /// <summary>
        /// Gets or sets the inStore alternate menus
        /// </summary>
        [DataMember]
        public List<OnlineOrderingAlternateMenu> InStoreAlternateMenus { get; set; }

        /// <summary>
        /// Gets or sets the inStoreDestinations
        /// </summary>
        [DataMember]
        public List<OnlineOrderingDestination> InStoreDestinations { get; set; }

        /// <summary>
        /// Gets or sets the inStore menu id
        /// </summary>
        [DataMember]
        public int? InStoreMenuId
        {
            get { return _inStoreMenuId; }
            set { SetProperty(ref _inStoreMenuId, value); }
        }

        /// <summary>
        /// Online ordering isVisible
        /// </summary>
        [DataMember]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        /// <summary>
        /// Gets or sets the item price string format
        /// </summary>
        [DataMember]
        public string ItemPriceStringFormat
        {
            get { return _itemPriceStringFormat; }
            set { SetProperty(ref _itemPriceStringFormat, value); }
        }

        /// <summary>
        /// Menu associated with this OLO instance
        /// </summary>
        [DataMember]
        public int? MenuId
        {
            get { return _menuId; }
            set { SetProperty(ref _menuId, value); }
        }

        /// <summary>
        /// Skin to use for mobile sites
        /// </summary>
        [DataMember]
        public string MobileSkin
        {
            get { return _mobileSkin; }
            set { SetProperty(ref _mobileSkin, value); }
        }

        /// <summary>
        /// Gets or sets the modifierCodes
        /// </summary>
        [DataMember]
        public List<OnlineOrderingModifierCode> ModifierCodes { get; set; }

        /// <summary>
        /// Type of prepayment supported
        /// </summary>
        [DataMember]
        public OrderPrepaymentType OrderPrepaymentType
        {
            get { return _orderPrepaymentType; }
            set { SetProperty(ref _orderPrepaymentType, value); }
        }

        /// <summary>
        /// Pickup
        /// </summary>
        [DataMember]
        public byte PickupTimeIncrement
        {
            get { return _pickupTimeIncrement; }
            set { SetProperty(ref _pickupTimeIncrement, value); }
        }

        /// <summary>
        /// Gets or sets the online section for Pickup.
        /// </summary>
        [DataMember]
        public int? SectionId
        {
            get { return _sectionId; }
            set { SetProperty(ref _sectionId, value); }
        }

        /// <summary>
        /// Display the ccAuthMessage in the message window when a credit card is declined
        /// </summary>
        [DataMember]
        public bool ShowDeclinedPaymentDetails
        {
            get { return _showDeclinedPaymentDetails; }
            set { SetProperty(ref _showDeclinedPaymentDetails, value); }
        }

        /// <summary>
        /// Suggest idealOrder
        /// </summary>
        [DataMember]
        public bool SuggestIdealOrder
        {
            get { return _suggestIdealOrder; }
            set { SetProperty(ref _suggestIdealOrder, value); }
        }

        /// <summary>
        /// Suggested tip percent 1
        /// </summary>
        [DataMember]
        public short SuggestedTipPercent1
        {
            get { return _suggestedTipPercent1; }
            set { SetProperty(ref _suggestedTipPercent1, value); }
        }

        /// <summary>
        /// Suggested tip percent 2
        /// </summary>
        [DataMember]
        public short SuggestedTipPercent2
        {
            get { return _suggestedTipPercent2; }
            set { SetProperty(ref _suggestedTipPercent2, value); }
        }

        /// <summary>
        /// Suggested tip percent 3
        /// </summary>
        [DataMember]
        public short SuggestedTipPercent3
        {
            get { return _suggestedTipPercent3; }
            set { SetProperty(ref _suggestedTipPercent3, value); }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Starts all five lists empty so that Write, which reads each list's Count, works on a new
        /// instance. Scalar fields keep their type defaults: false, null or 0.
        /// </summary>
        public OnlineOrderingOptions()
        {
            AlternateMenus = new List<OnlineOrderingAlternateMenu>();
            Destinations = new List<OnlineOrderingDestination>();
            InStoreAlternateMenus = new List<OnlineOrderingAlternateMenu>();
            InStoreDestinations = new List<OnlineOrderingDestination>();
            ModifierCodes = new List<OnlineOrderingModifierCode>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Must read values in exactly the order Write writes them, because the stream holds no
        /// field names. A change to either method needs the same change in the other, or every
        /// later value is read from the wrong place.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // The base class writes its own data first in Write, so it has to be read first here
            // too.
            base.Read(reader);
            _acceptOrdersWhenMasterOffline = reader.ReadBoolean();
            _allowItemNotes = reader.ReadBoolean();
            _allowMultipleModifierCodesPerItem = reader.ReadBoolean();
            _allowTips = reader.ReadBoolean();
            _cancelOrderEnabled = reader.ReadBoolean();
            _customerRequired = reader.ReadBoolean();
            _dailyCutoffTime = reader.ReadTimeSpanNull();
            _enforceDailyCutoffTime = reader.ReadBoolean();
            _ingredientModifierCodesEnabled = reader.ReadBoolean();
            _inStoreMenuId = reader.ReadInt32Null();
            _isVisible = reader.ReadBoolean();
            _itemPriceStringFormat = reader.ReadStringNull();
            _menuId = reader.ReadInt32Null();
            _mobileSkin = reader.ReadStringNull();
            // The byte is cast straight to the enum without a range check, so the loaded value is
            // whatever byte was stored.
            _orderPrepaymentType = (OrderPrepaymentType)reader.ReadByte();
            _pickupTimeIncrement = reader.ReadByte();
            _sectionId = reader.ReadInt32Null();
            _showDeclinedPaymentDetails = reader.ReadBoolean();
            _suggestIdealOrder = reader.ReadBoolean();
            _suggestedTipPercent1 = reader.ReadInt16();
            _suggestedTipPercent2 = reader.ReadInt16();
            _suggestedTipPercent3 = reader.ReadInt16();

            // Each list is preceded by its Int32 count. For example, a stored count of 2 makes the
            // loop below call ReadObject twice and add two menus. A count of 0 gives an empty
            // list.
            var alternateMenusSize = reader.ReadInt32();
            // Builds a new list with the count as its initial capacity, replacing the list the
            // constructor made, so any earlier contents are dropped and not merged.
            AlternateMenus = new List<OnlineOrderingAlternateMenu>(alternateMenusSize);
            for (var i = 0; i < alternateMenusSize; i++)
            {
                var item = reader.ReadObject<OnlineOrderingAlternateMenu>();
                this.AlternateMenus.Add(item);
            }

            // Same count-then-items layout as the alternate menus, in the same position that Write
            // uses for Destinations.
            var destinationsSize = reader.ReadInt32();
            Destinations = new List<OnlineOrderingDestination>(destinationsSize);
            for (var i = 0; i < destinationsSize; i++)
            {
                var item = reader.ReadObject<OnlineOrderingDestination>();
                this.Destinations.Add(item);
            }

            // The in-store alternate menus come third and use the same OnlineOrderingAlternateMenu
            // type as the first list; only their position in the stream tells the two lists apart.
            var inStoreAlternateMenusSize = reader.ReadInt32();
            InStoreAlternateMenus = new List<OnlineOrderingAlternateMenu>(inStoreAlternateMenusSize);
            for (var i = 0; i < inStoreAlternateMenusSize; i++)
            {
                var item = reader.ReadObject<OnlineOrderingAlternateMenu>();
                this.InStoreAlternateMenus.Add(item);
            }

            // In-store destinations come fourth and share the OnlineOrderingDestination type with
            // Destinations, so this list must keep its place after the in-store alternate menus.
            var inStoreDestinationsSize = reader.ReadInt32();
            InStoreDestinations = new List<OnlineOrderingDestination>(inStoreDestinationsSize);
            for (var i = 0; i < inStoreDestinationsSize; i++)
            {
                var item = reader.ReadObject<OnlineOrderingDestination>();
                this.InStoreDestinations.Add(item);
            }

            // The modifier codes are read last, matching the final block of Write.
            var modifierCodesSize = reader.ReadInt32();
            ModifierCodes = new List<OnlineOrderingModifierCode>(modifierCodesSize);
            for (var i = 0; i < modifierCodesSize; i++)
            {
                var item = reader.ReadObject<OnlineOrderingModifierCode>();
                this.ModifierCodes.Add(item);
            }
        }

        /// <summary>
        /// Writes the base data, then each scalar field in the order Read expects, then the five
        /// lists. Reordering any line here without the same change in Read makes loading misread
        /// the data from that value onward.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(_acceptOrdersWhenMasterOffline);
            writer.WriteBoolean(_allowItemNotes);
            writer.WriteBoolean(_allowMultipleModifierCodesPerItem);
            writer.WriteBoolean(_allowTips);
            writer.WriteBoolean(_cancelOrderEnabled);
            writer.WriteBoolean(_customerRequired);
            // WriteTimeSpanNull keeps a missing cutoff time distinct from a real one, and
            // ReadTimeSpanNull turns it back into null.
            writer.WriteTimeSpanNull(_dailyCutoffTime);
            writer.WriteBoolean(_enforceDailyCutoffTime);
            writer.WriteBoolean(_ingredientModifierCodesEnabled);
            writer.WriteInt32Null(_inStoreMenuId);
            writer.WriteBoolean(_isVisible);
            writer.WriteStringNull(_itemPriceStringFormat);
            writer.WriteInt32Null(_menuId);
            writer.WriteStringNull(_mobileSkin);
            // The enum is narrowed to one byte to match the ReadByte call in Read.
            writer.WriteByte((byte)_orderPrepaymentType);
            writer.WriteByte(_pickupTimeIncrement);
            writer.WriteInt32Null(_sectionId);
            writer.WriteBoolean(_showDeclinedPaymentDetails);
            writer.WriteBoolean(_suggestIdealOrder);
            writer.WriteInt16(_suggestedTipPercent1);
            writer.WriteInt16(_suggestedTipPercent2);
            writer.WriteInt16(_suggestedTipPercent3);

            // Writes the count before the items so that Read knows how many objects follow. Two
            // alternate menus give an Int32 of 2 followed by two objects. Each list must not be
            // null here, because its Count is read.
            writer.WriteInt32(AlternateMenus.Count);
            foreach (var item in AlternateMenus)
            {
                writer.WriteObject(item);
            }

            // Destinations come second, matching the loop in Read that rebuilds Destinations.
            writer.WriteInt32(Destinations.Count);
            foreach (var item in Destinations)
            {
                writer.WriteObject(item);
            }

            // In-store alternate menus come third; swapping this block with the first would load
            // each list into the other's property without any error.
            writer.WriteInt32(InStoreAlternateMenus.Count);
            foreach (var item in InStoreAlternateMenus)
            {
                writer.WriteObject(item);
            }

            // In-store destinations come fourth, in the same place where Read fills
            // InStoreDestinations.
            writer.WriteInt32(InStoreDestinations.Count);
            foreach (var item in InStoreDestinations)
            {
                writer.WriteObject(item);
            }

            // Modifier codes are written last, so new data added after this block must also be
            // read after the modifier-code loop in Read.
            writer.WriteInt32(ModifierCodes.Count);
            foreach (var item in ModifierCodes)
            {
                writer.WriteObject(item);
            }
        }

        #endregion
    }
}
