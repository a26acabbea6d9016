/*
 * Holds the display settings for one kitchen view: colors, fonts, grid counts, display modes and
 * show/hide flags, on top of the named settings base. It carries them through data-contract
 * attributes and through a hand-ordered binary Read/Write pair. Scalar and enum settings live in
 * backing fields changed through SetProperty, while most colors and fonts are plain
 * auto-properties. Read and Write must visit every member in the same order with matching calls.
 * That stream order does not follow declaration order, so a new member has to be added at the same
 * position in both methods.
 */
namespace Pos.Settings
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class KitchenView : NamedSettingsObject
    {

        /// <summary>
        /// Gives each color and font member its own fresh instance, so a view built here and never
        /// changed has an object in every one of them when Write serializes them.
        /// </summary>
        public KitchenView()
        {
            BumpNumberColor = new Pos.Settings.Color();
            BumpNumberFont = new Pos.Settings.FontInfo();
            DestinationFont = new Pos.Settings.FontInfo();
            EditedItemsColor = new Pos.Settings.Color();
            EditingItemsColor = new Pos.Settings.Color();
            HeldItemColor = new Pos.Settings.Color();
            ModifierItemColor = new Pos.Settings.Color();
            OrderCardBackgroundColor = new Pos.Settings.Color();
            OrderCardBorderColor = new Pos.Settings.Color();
            OrderCardRecalledBorderColor = new Pos.Settings.Color();
            OrderItemFont = new Pos.Settings.FontInfo();
            SentItemColor = new Pos.Settings.Color();
            UnsentItemColor = new Pos.Settings.Color();
            VoidedItemColor = new Pos.Settings.Color();
        }
        /// <summary>
        /// Like most colors and fonts, this is a plain auto-property, so assigning it does not go
        /// through SetProperty as the backing-field members do.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Color BumpNumberColor { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.FontInfo BumpNumberFont { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double BumpNumberOpacity
        {
            get
            {
                return _bumpNumberOpacity;
            }
            set
            {
                SetProperty(ref _bumpNumberOpacity, value, "BumpNumberOpacity");
            }
        }
        private double _bumpNumberOpacity;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte ColumnCount
        {
            get
            {
                return _columnCount;
            }
            set
            {
                SetProperty(ref _columnCount, value, "ColumnCount");
            }
        }
        private byte _columnCount;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.FontInfo DestinationFont { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.KitchenDisplayMode DisplayMode
        {
            get
            {
                return _displayMode;
            }
            set
            {
                SetProperty(ref _displayMode, value, "DisplayMode");
            }
        }
        private Pos.Settings.KitchenDisplayMode _displayMode;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Color EditedItemsColor { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Color EditingItemsColor { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Color HeldItemColor { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.KitchenItemNameDisplayMode ItemNameDisplayMode
        {
            get
            {
                return _itemNameDisplayMode;
            }
            set
            {
                SetProperty(ref _itemNameDisplayMode, value, "ItemNameDisplayMode");
            }
        }
        private Pos.Settings.KitchenItemNameDisplayMode _itemNameDisplayMode;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Color ModifierItemColor { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MustFireItems
        {
            get
            {
                return _mustFireItems;
            }
            set
            {
                SetProperty(ref _mustFireItems, value, "MustFireItems");
            }
        }
        private bool _mustFireItems;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Color OrderCardBackgroundColor
        {
            get
            {
                return _orderCardBackgroundColor;
            }
            set
            {
                SetProperty(ref _orderCardBackgroundColor, value, "OrderCardBackgroundColor");
            }
        }
        private Pos.Settings.Color _orderCardBackgroundColor;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Color OrderCardBorderColor { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Color OrderCardRecalledBorderColor
        {
            get
            {
                return _orderCardRecalledBorderColor;
            }
            set
            {
                SetProperty(ref _orderCardRecalledBorderColor, value, "OrderCardRecalledBorderColor");
            }
        }
        private Pos.Settings.Color _orderCardRecalledBorderColor;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.FontInfo OrderItemFont { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int QueueId
        {
            get
            {
                return _queueId;
            }
            set
            {
                SetProperty(ref _queueId, value, "QueueId");
            }
        }
        private int _queueId;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte RowCount
        {
            get
            {
                return _rowCount;
            }
            set
            {
                SetProperty(ref _rowCount, value, "RowCount");
            }
        }
        private byte _rowCount;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Color SentItemColor { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowAvgTicketTimeForCurrentDayPart
        {
            get
            {
                return _showAvgTicketTimeForCurrentDayPart;
            }
            set
            {
                SetProperty(ref _showAvgTicketTimeForCurrentDayPart, value, "ShowAvgTicketTimeForCurrentDayPart");
            }
        }
        private bool _showAvgTicketTimeForCurrentDayPart;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowDestinationInHeader
        {
            get
            {
                return _showDestinationInHeader;
            }
            set
            {
                SetProperty(ref _showDestinationInHeader, value, "ShowDestinationInHeader");
            }
        }
        private bool _showDestinationInHeader;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowEmployeeNameOnOrder
        {
            get
            {
                return _showEmployeeNameOnOrder;
            }
            set
            {
                SetProperty(ref _showEmployeeNameOnOrder, value, "ShowEmployeeNameOnOrder");
            }
        }
        private bool _showEmployeeNameOnOrder;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowOrderTotal
        {
            get
            {
                return _showOrderTotal;
            }
            set
            {
                SetProperty(ref _showOrderTotal, value, "ShowOrderTotal");
            }
        }
        private bool _showOrderTotal;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowSeatInformation
        {
            get
            {
                return _showSeatInformation;
            }
            set
            {
                SetProperty(ref _showSeatInformation, value, "ShowSeatInformation");
            }
        }
        private bool _showSeatInformation;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SkipLineBetweenItems
        {
            get
            {
                return _skipLineBetweenItems;
            }
            set
            {
                SetProperty(ref _skipLineBetweenItems, value, "SkipLineBetweenItems");
            }
        }
        private bool _skipLineBetweenItems;
        /// <summary>
        /// Marked obsolete but still read and written. Dropping it from either method would shift
        /// every later field in the stream, so it stays in place along with CanBumpUnsentOrders.
        /// </summary>
        [System.ObsoleteAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowUnsentOrders
        {
            get
            {
                return _showUnsentOrders;
            }
            set
            {
                SetProperty(ref _showUnsentOrders, value, "ShowUnsentOrders");
            }
        }
        private bool _showUnsentOrders;
        [System.ObsoleteAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CanBumpUnsentOrders
        {
            get
            {
                return _canBumpUnsentOrders;
            }
            set
            {
                SetProperty(ref _canBumpUnsentOrders, value, "CanBumpUnsentOrders");
            }
        }
        private bool _canBumpUnsentOrders;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ConsolidateLikeItems
        {
            get
            {
                return _consolidateLikeItems;
            }
            set
            {
                SetProperty(ref _consolidateLikeItems, value, "ConsolidateLikeItems");
            }
        }
        private bool _consolidateLikeItems;
        /// <summary>
        /// The only string member here. It goes through the nullable string read and write calls,
        /// and it is the last value before the trailing block of colors and fonts.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [Syrator.Foundation.SerializeNull()]
        public string SubsequentSendTextIndication
        {
            get
            {
                return _subsequentSendTextIndication;
            }
            set
            {
                SetProperty(ref _subsequentSendTextIndication, value, "SubsequentSendTextIndication");
            }
        }
        [Syrator.Foundation.SerializeNull()]
        private string _subsequentSendTextIndication;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Color UnsentItemColor { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.Color VoidedItemColor { get; set; }
        /// <summary>
        /// Restores the base fields first, then this class's values in the exact order Write emits
        /// them. Most values go straight into backing fields, bypassing the setters, while the
        /// colors, fonts and OrderCardRecalledBorderColor are assigned through their properties.
        /// Read replaces the instances the constructor created.
        /// </summary>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            _bumpNumberOpacity = reader.ReadDouble();
            _columnCount = reader.ReadByte();
            // The byte is cast back to the enum without a range check, so an unknown byte yields
            // an undefined enum value rather than an error.
            _displayMode = (Pos.Settings.KitchenDisplayMode)reader.ReadByte();
            EditedItemsColor = reader.ReadObjectNull<Pos.Settings.Color>();
            EditingItemsColor = reader.ReadObjectNull<Pos.Settings.Color>();
            // The item-name mode follows the two nullable colors, so the two enum bytes are not
            // adjacent in the stream.
            _itemNameDisplayMode = (Pos.Settings.KitchenItemNameDisplayMode)reader.ReadByte();
            _mustFireItems = reader.ReadBoolean();
            _orderCardBackgroundColor = reader.ReadObject<Pos.Settings.Color>();
            _queueId = reader.ReadInt32();
            _rowCount = reader.ReadByte();
            _showAvgTicketTimeForCurrentDayPart = reader.ReadBoolean();
            _showDestinationInHeader = reader.ReadBoolean();
            _showEmployeeNameOnOrder = reader.ReadBoolean();
            _showOrderTotal = reader.ReadBoolean();
            _showSeatInformation = reader.ReadBoolean();
            _skipLineBetweenItems = reader.ReadBoolean();
            // The two obsolete flags are still consumed here so the reader stays aligned with what
            // Write produced.
            _showUnsentOrders = reader.ReadBoolean();
            _canBumpUnsentOrders = reader.ReadBoolean();
            _consolidateLikeItems = reader.ReadBoolean();
            _subsequentSendTextIndication = reader.ReadStringNull();
            // From here the trailing block reads the remaining colors and fonts with plain
            // ReadObject calls, in the same order Write writes them.
            BumpNumberColor = reader.ReadObject<Pos.Settings.Color>();
            BumpNumberFont = reader.ReadObject<Pos.Settings.FontInfo>();
            DestinationFont = reader.ReadObject<Pos.Settings.FontInfo>();
            HeldItemColor = reader.ReadObject<Pos.Settings.Color>();
            ModifierItemColor = reader.ReadObject<Pos.Settings.Color>();
            OrderCardBorderColor = reader.ReadObject<Pos.Settings.Color>();
            OrderCardRecalledBorderColor = reader.ReadObject<Pos.Settings.Color>();
            OrderItemFont = reader.ReadObject<Pos.Settings.FontInfo>();
            SentItemColor = reader.ReadObject<Pos.Settings.Color>();
            UnsentItemColor = reader.ReadObject<Pos.Settings.Color>();
            VoidedItemColor = reader.ReadObject<Pos.Settings.Color>();
        }

        /// <summary>
        /// Writes the base fields, then every member in the fixed order Read expects. Any
        /// insertion, removal or reordering must be mirrored in Read, or later values would be read
        /// into the wrong members.
        /// </summary>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteDouble(_bumpNumberOpacity);
            writer.WriteByte(_columnCount);
            // For example, with a wider underlying type, 256 would be written as 0 because the
            // cast keeps only the low 8 bits.
            writer.WriteByte((byte)_displayMode);
            writer.WriteObjectNull(EditedItemsColor);
            writer.WriteObjectNull(EditingItemsColor);
            writer.WriteByte((byte)_itemNameDisplayMode);
            writer.WriteBoolean(_mustFireItems);
            writer.WriteObject(_orderCardBackgroundColor);
            writer.WriteInt32(_queueId);
            writer.WriteByte(_rowCount);
            writer.WriteBoolean(_showAvgTicketTimeForCurrentDayPart);
            writer.WriteBoolean(_showDestinationInHeader);
            writer.WriteBoolean(_showEmployeeNameOnOrder);
            writer.WriteBoolean(_showOrderTotal);
            writer.WriteBoolean(_showSeatInformation);
            writer.WriteBoolean(_skipLineBetweenItems);
            writer.WriteBoolean(_showUnsentOrders);
            writer.WriteBoolean(_canBumpUnsentOrders);
            writer.WriteBoolean(_consolidateLikeItems);
            writer.WriteStringNull(_subsequentSendTextIndication);
            // The trailing block of plain WriteObject calls follows the same order as the matching
            // ReadObject calls at the end of Read.
            writer.WriteObject(BumpNumberColor);
            writer.WriteObject(BumpNumberFont);
            writer.WriteObject(DestinationFont);
            writer.WriteObject(HeldItemColor);
            writer.WriteObject(ModifierItemColor);
            writer.WriteObject(OrderCardBorderColor);
            writer.WriteObject(OrderCardRecalledBorderColor);
            writer.WriteObject(OrderItemFont);
            writer.WriteObject(SentItemColor);
            writer.WriteObject(UnsentItemColor);
            writer.WriteObject(VoidedItemColor);
        }
    }
}
