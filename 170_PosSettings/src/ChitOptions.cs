/*
 * Holds the chit printing settings: header, trailer and cash-in/out counts, which order details to
 * print, the style, colour, typeface and size for items and modifiers, and a list of modifier
 * groups. Each scalar property keeps its value in a private field and sets it through the
 * inherited SetProperty. ModifierGroups is a plain auto-property. The state travels two ways:
 * through DataContract members ranked by their Order values, and through the Read and Write
 * overrides, which stream the fields by position after the base class's data. Those two overrides
 * must mirror each other field by field and type by type, or every value after the first mismatch
 * is read from the wrong bytes.
 */
namespace Pos.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using Syrator.Foundation;

    /// <summary>
    /// The contract name is fixed in the attribute, so renaming the class does not change the name
    /// that DataContractSerializer reads and writes.
    /// </summary>
    [DataContract(Name = "ChitOptions")]
    public class ChitOptions : OwnedSettingsObject
    {
        #region Private variables

        /// <summary>
        /// The first of this class's values in the binary stream, written as a 32-bit int straight
        /// after the base class's data.
        /// </summary>
        private int _cashInOutChitCount;
        /// <summary>
        /// This field backs an Obsolete property but still holds its boolean slot in Read and
        /// Write. Dropping it from either method would shift every later field by one value.
        /// </summary>
        private bool _consolidateLikeItems;
        /// <summary>
        /// Streamed with the ReadStringNull and WriteStringNull pair. Changing either side to a
        /// different string call would break the pairing with the other.
        /// </summary>
        [SerializeNull]
        private string _editedItemLabel;
        /// <summary>
        /// This class applies no range check, so any int, negative included, passes through the
        /// setter and the stream unchanged.
        /// </summary>
        private int _headerLines;
        [SerializeNull(ResetEmpty = true)]
        private string _itemNotePrefix;
        private ChitOrderEntryPrintStyle _itemPrintStyle;
        private ModifierCodePosition _modifierCodePosition;
        private ChitOrderEntryPrintStyle _modifierPrintStyle;
        private bool _showOrderName;
        private ChitOrderNameLocation _orderNameLocation;
        private ChitTextSize _orderNameTextSize;
        private OptionsFontSize _itemPrintSize;
        private FontColor _itemPrintColor;
        private FontTypeface _itemPrintTypeface;
        private OptionsFontSize _modifierPrintSize;
        private FontColor _modifierPrintColor;
        private FontTypeface _modifierPrintTypeface;
        private bool _printBalanceDue;
        private bool _printChitXOfY;
        private bool _printFutureOrderPhoneNumber;
        private bool _printGuestCount;
        private bool _printItemPrices;
        private bool _printMarketingCampaigns;
        private bool _printOrderId;
        private bool _printOrderNumber;
        private bool _printOrderTotal;
        private bool _printTotalItems;
        /// <summary>
        /// Nullable from end to end: the property, the data member (not required) and the
        /// ReadInt32Null and WriteInt32Null pair all allow null.
        /// </summary>
        private int? _printTotalItemsLimitedToItemGroup;
        private bool _printVoidChit;
        private bool _reprintPreviousItems;
        private bool _showItems;
        private bool _showModifiers;
        private ChitTextSize _textSize;
        private int _trailerLines;
        private bool _enableCALVAVEXSurveyCode;
        private bool _limitToItemGroup;
        [SerializeNull(ResetEmpty = true)]
        private string _promiseTimeLabel;
        /// <summary>
        /// The last value in the binary stream. A new field appended after it in both Read and
        /// Write leaves every earlier position unchanged.
        /// </summary>
        private bool _printBarcode;

        #endregion

        #region Public properties

        /// <summary>
        /// Order values set only the DataContract member sequence. The binary layout in Read and
        /// Write follows its own sequence and ignores them.
        /// </summary>
        [DataMember(Name = "CashInOutChitCount", Order = 100, IsRequired = true, EmitDefaultValue = true)]
        public int CashInOutChitCount
        {
            get { return _cashInOutChitCount; }
            // The compiler does not check the name literal passed to SetProperty, so renaming a
            // property means editing this string by hand, here and in every other setter.
            set { this.SetProperty(ref _cashInOutChitCount, value, "CashInOutChitCount"); }
        }

        /// <summary>
        /// This is still a required data member and is still streamed, so existing data keeps its
        /// shape. The Obsolete mark only makes the compiler warn where the property is used.
        /// </summary>
        [DataMember(Name = "ConsolidateLikeItems", Order = 200, IsRequired = true, EmitDefaultValue = true)]
        [Obsolete]
        public System.Boolean ConsolidateLikeItems
        {
            get { return _consolidateLikeItems; }
            set { this.SetProperty(ref _consolidateLikeItems, value, "ConsolidateLikeItems"); }
        }

        [DataMember(Name = "EditedItemLabel", Order = 300, IsRequired = true, EmitDefaultValue = true)]
        public string EditedItemLabel
        {
            get { return _editedItemLabel; }
            set { this.SetProperty(ref _editedItemLabel, value, "EditedItemLabel"); }
        }

        [DataMember(Name = "HeaderLines", Order = 400, IsRequired = true, EmitDefaultValue = true)]
        public int HeaderLines
        {
            get { return _headerLines; }
            set { this.SetProperty(ref _headerLines, value, "HeaderLines"); }
        }

        /// <summary>
        /// IsRequired = false lets DataContractSerializer accept input without this member. The
        /// field then keeps its default of null.
        /// </summary>
        [DataMember(Name = "ItemNotePrefix", Order = 500, IsRequired = false, EmitDefaultValue = true)]
        public string ItemNotePrefix
        {
            get { return _itemNotePrefix; }
            set { this.SetProperty(ref _itemNotePrefix, value, "ItemNotePrefix"); }
        }

        [DataMember(Name = "ItemPrintStyle", Order = 600, IsRequired = true, EmitDefaultValue = true)]
        public ChitOrderEntryPrintStyle ItemPrintStyle
        {
            get { return _itemPrintStyle; }
            set { this.SetProperty(ref _itemPrintStyle, value, "ItemPrintStyle"); }
        }

        /// <summary>
        /// Orders 605 to 620 place the item colour, typeface and size and ModifierCodePosition
        /// between ItemPrintStyle (600) and ModifierPrintStyle (700) without renumbering. The
        /// binary stream writes them in the same sequence.
        /// </summary>
        [DataMember(Name = "ItemPrintColor", Order = 605, IsRequired = true, EmitDefaultValue = true)]
        public FontColor ItemPrintColor
        {
            get { return _itemPrintColor; }
            set { this.SetProperty(ref _itemPrintColor, value, "ItemPrintColor"); }
        }

        [DataMember(Name = "ItemPrintTypeface", Order = 610, IsRequired = true, EmitDefaultValue = true)]
        public FontTypeface ItemPrintTypeface
        {
            get { return _itemPrintTypeface; }
            set { this.SetProperty(ref _itemPrintTypeface, value, "ItemPrintTypeface"); }
        }

        [DataMember(Name = "ItemPrintSize", Order = 615, IsRequired = true, EmitDefaultValue = true)]
        public OptionsFontSize ItemPrintSize
        {
            get { return _itemPrintSize; }
            set { this.SetProperty(ref _itemPrintSize, value, "ItemPrintSize"); }
        }

        [DataMember(Name = "ModifierCodePosition", Order = 620, IsRequired = true, EmitDefaultValue = true)]
        public ModifierCodePosition ModifierCodePosition
        {
            get { return _modifierCodePosition; }
            set { this.SetProperty(ref _modifierCodePosition, value, "ModifierCodePosition"); }
        }

        [DataMember(Name = "ModifierPrintStyle", Order = 700, IsRequired = true, EmitDefaultValue = true)]
        public ChitOrderEntryPrintStyle ModifierPrintStyle
        {
            get { return _modifierPrintStyle; }
            set { this.SetProperty(ref _modifierPrintStyle, value, "ModifierPrintStyle"); }
        }

        /// <summary>
        /// Orders 705 to 715 repeat the item pattern for modifiers: colour, typeface, then size,
        /// the same sequence Read and Write use for these three bytes.
        /// </summary>
        [DataMember(Name = "ModifierPrintColor", Order = 705, IsRequired = true, EmitDefaultValue = true)]
        public FontColor ModifierPrintColor
        {
            get { return _modifierPrintColor; }
            set { this.SetProperty(ref _modifierPrintColor, value, "ModifierPrintColor"); }
        }

        [DataMember(Name = "ModifierPrintTypeface", Order = 710, IsRequired = true, EmitDefaultValue = true)]
        public FontTypeface ModifierPrintTypeface
        {
            get { return _modifierPrintTypeface; }
            set { this.SetProperty(ref _modifierPrintTypeface, value, "ModifierPrintTypeface"); }
        }

        [DataMember(Name = "ModifierPrintSize", Order = 715, IsRequired = true, EmitDefaultValue = true)]
        public OptionsFontSize ModifierPrintSize
        {
            get { return _modifierPrintSize; }
            set { this.SetProperty(ref _modifierPrintSize, value, "ModifierPrintSize"); }
        }

        [DataMember(Name = "ShowOrderName", Order = 800, IsRequired = true, EmitDefaultValue = true)]
        public bool ShowOrderName
        {
            get { return _showOrderName; }
            set { this.SetProperty(ref _showOrderName, value, "ShowOrderName"); }
        }

        [DataMember(Name = "OrderNameLocation", Order = 900, IsRequired = true, EmitDefaultValue = true)]
        public ChitOrderNameLocation OrderNameLocation
        {
            get { return _orderNameLocation; }
            set { this.SetProperty(ref _orderNameLocation, value, "OrderNameLocation"); }
        }

        [DataMember(Name = "OrderNameTextSize", Order = 1000, IsRequired = true, EmitDefaultValue = true)]
        public ChitTextSize OrderNameTextSize
        {
            get { return _orderNameTextSize; }
            set { this.SetProperty(ref _orderNameTextSize, value, "OrderNameTextSize"); }
        }

        [DataMember(Name = "PrintBalanceDue", Order = 1100, IsRequired = true, EmitDefaultValue = true)]
        public bool PrintBalanceDue
        {
            get { return _printBalanceDue; }
            set { this.SetProperty(ref _printBalanceDue, value, "PrintBalanceDue"); }
        }

        [DataMember(Name = "PrintChitXOfY", Order = 1200, IsRequired = true, EmitDefaultValue = true)]
        public System.Boolean PrintChitXOfY
        {
            get { return _printChitXOfY; }
            set { this.SetProperty(ref _printChitXOfY, value, "PrintChitXOfY"); }
        }

        [DataMember(Name = "PrintFutureOrderPhoneNumber", Order = 1300, IsRequired = true, EmitDefaultValue = true)]
        public bool PrintFutureOrderPhoneNumber
        {
            get { return _printFutureOrderPhoneNumber; }
            set { this.SetProperty(ref _printFutureOrderPhoneNumber, value, "PrintFutureOrderPhoneNumber"); }
        }

        [DataMember(Name = "PrintGuestCount", Order = 1400, IsRequired = true, EmitDefaultValue = true)]
        public bool PrintGuestCount
        {
            get { return _printGuestCount; }
            set { this.SetProperty(ref _printGuestCount, value, "PrintGuestCount"); }
        }

        [DataMember(Name = "PrintItemPrices", Order = 1500, IsRequired = true, EmitDefaultValue = true)]
        public System.Boolean PrintItemPrices
        {
            get { return _printItemPrices; }
            set { this.SetProperty(ref _printItemPrices, value, "PrintItemPrices"); }
        }

        [DataMember(Name = "PrintMarketingCampaigns", Order = 1600, IsRequired = true, EmitDefaultValue = true)]
        public bool PrintMarketingCampaigns
        {
            get { return _printMarketingCampaigns; }
            set { this.SetProperty(ref _printMarketingCampaigns, value, "PrintMarketingCampaigns"); }
        }

        [DataMember(Name = "PrintOrderId", Order = 1700, IsRequired = true, EmitDefaultValue = true)]
        public System.Boolean PrintOrderId
        {
            get { return _printOrderId; }
            set { this.SetProperty(ref _printOrderId, value, "PrintOrderId"); }
        }

        [DataMember(Name = "PrintOrderNumber", Order = 1800, IsRequired = true, EmitDefaultValue = true)]
        public System.Boolean PrintOrderNumber
        {
            get { return _printOrderNumber; }
            set { this.SetProperty(ref _printOrderNumber, value, "PrintOrderNumber"); }
        }

        [DataMember(Name = "PrintOrderTotal", Order = 1900, IsRequired = true, EmitDefaultValue = true)]
        public bool PrintOrderTotal
        {
            get { return _printOrderTotal; }
            set { this.SetProperty(ref _printOrderTotal, value, "PrintOrderTotal"); }
        }

        [DataMember(Name = "PrintTotalItems", Order = 2000, IsRequired = true, EmitDefaultValue = true)]
        public bool PrintTotalItems
        {
            get { return _printTotalItems; }
            set { this.SetProperty(ref _printTotalItems, value, "PrintTotalItems"); }
        }

        /// <summary>
        /// Order 2050 places this member between PrintTotalItems (2000) and ModifierGroups (2100)
        /// in the contract.
        /// </summary>
        [DataMember(Name = "PrintTotalItemsLimitedToItemGroup", Order = 2050, IsRequired = false, EmitDefaultValue = true)]
        public int? PrintTotalItemsLimitedToItemGroup
        {
            get { return _printTotalItemsLimitedToItemGroup; }
            set { this.SetProperty(ref _printTotalItemsLimitedToItemGroup, value, "PrintTotalItemsLimitedToItemGroup"); }
        }

        /// <summary>
        /// As an auto-property, this is assigned without SetProperty. Write reads Count with no
        /// null check, so the list must stay non-null. The constructor and Read both assign one.
        /// </summary>
        [DataMember(Name = "ModifierGroups", Order = 2100, IsRequired = true, EmitDefaultValue = true)]
        public List<ChitModifierGroup> ModifierGroups { get; set; }

        [DataMember(Name = "PrintVoidChit", Order = 2200, IsRequired = true, EmitDefaultValue = true)]
        public System.Boolean PrintVoidChit
        {
            get { return _printVoidChit; }
            set { this.SetProperty(ref _printVoidChit, value, "PrintVoidChit"); }
        }

        [DataMember(Name = "ReprintPreviousItems", Order = 2300, IsRequired = true, EmitDefaultValue = true)]
        public System.Boolean ReprintPreviousItems
        {
            get { return _reprintPreviousItems; }
            set { this.SetProperty(ref _reprintPreviousItems, value, "ReprintPreviousItems"); }
        }

        [DataMember(Name = "ShowItems", Order = 2400, IsRequired = true, EmitDefaultValue = true)]
        public System.Boolean ShowItems
        {
            get { return _showItems; }
            set { this.SetProperty(ref _showItems, value, "ShowItems"); }
        }

        [DataMember(Name = "ShowModifiers", Order = 2500, IsRequired = true, EmitDefaultValue = true)]
        public bool ShowModifiers
        {
            get { return _showModifiers; }
            set { this.SetProperty(ref _showModifiers, value, "ShowModifiers"); }
        }

        [DataMember(Name = "TextSize", Order = 2600, IsRequired = true, EmitDefaultValue = true)]
        public ChitTextSize TextSize
        {
            get { return _textSize; }
            set { this.SetProperty(ref _textSize, value, "TextSize"); }
        }

        [DataMember(Name = "TrailerLines", Order = 2700, IsRequired = true, EmitDefaultValue = true)]
        public int TrailerLines
        {
            get { return _trailerLines; }
            set { this.SetProperty(ref _trailerLines, value, "TrailerLines"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable CALVAVEX Survey code for printing.
        /// </summary>
        [DataMember(Name = "EnableCALVAVEXSurveyCode", Order = 2800, IsRequired = true, EmitDefaultValue = true)]
        public bool EnableCALVAVEXSurveyCode
        {
            get { return _enableCALVAVEXSurveyCode; }
            set { this.SetProperty(ref _enableCALVAVEXSurveyCode, value, "EnableCALVAVEXSurveyCode"); }
        }

        [DataMember(Name = "LimitToItemGroup", Order = 2900, IsRequired = true, EmitDefaultValue = true)]
        public bool LimitToItemGroup
        {
            get { return _limitToItemGroup; }
            set { this.SetProperty(ref _limitToItemGroup, value, "LimitToItemGroup"); }
        }

        /// <summary>
        /// Like ItemNotePrefix, this member is not required, so contract input that lacks it leaves
        /// the field null.
        /// </summary>
        [DataMember(Name = "PromiseTimeLabel", Order = 3000, IsRequired = false, EmitDefaultValue = true)]
        public string PromiseTimeLabel
        {
            get { return _promiseTimeLabel; }
            set { this.SetProperty(ref _promiseTimeLabel, value, "PromiseTimeLabel"); }
        }

        [DataMember(Name = "PrintBarcode", Order = 3100, IsRequired = true, EmitDefaultValue = true)]
        public bool PrintBarcode
        {
            get { return _printBarcode; }
            set { this.SetProperty(ref _printBarcode, value, "PrintBarcode"); }
        }

        #endregion

        /// <summary>
        /// Only ModifierGroups needs setting here; every other member starts at its type default
        /// (false, 0, null, or the enum's zero value). DataContractSerializer does not run
        /// constructors, so on that path the list comes from the required ModifierGroups member
        /// instead.
        /// </summary>
        public ChitOptions()
        {
            this.ModifierGroups = new List<ChitModifierGroup>();
        }

        #region Serialization

        /// <summary>
        /// Reads values in exactly the order Write emits them. Nothing in the stream tags or sizes
        /// the fields, so a value is identified by its position alone.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // This must run first, because Write puts the base class's data ahead of this class's
            // fields.
            base.Read(reader);
            _cashInOutChitCount = reader.ReadInt32();
            _consolidateLikeItems = reader.ReadBoolean();
            _editedItemLabel = reader.ReadStringNull();
            _headerLines = reader.ReadInt32();
            _itemNotePrefix = reader.ReadStringNull();
            // Casting a byte to an enum never fails. A byte with no matching member yields an
            // undefined enum value, not an error.
            _itemPrintStyle = (ChitOrderEntryPrintStyle)reader.ReadByte();
            _itemPrintColor = (FontColor)reader.ReadByte();
            _itemPrintTypeface = (FontTypeface)reader.ReadByte();
            _itemPrintSize = (OptionsFontSize)reader.ReadByte();
            _modifierCodePosition = (ModifierCodePosition)reader.ReadByte();
            _modifierPrintStyle = (ChitOrderEntryPrintStyle)reader.ReadByte();
            _modifierPrintColor = (FontColor)reader.ReadByte();
            _modifierPrintTypeface = (FontTypeface)reader.ReadByte();
            _modifierPrintSize = (OptionsFontSize)reader.ReadByte();
            _showOrderName = reader.ReadBoolean();
            _orderNameLocation = (ChitOrderNameLocation)reader.ReadByte();
            _orderNameTextSize = (ChitTextSize)reader.ReadByte();
            _printBalanceDue = reader.ReadBoolean();
            _printChitXOfY = reader.ReadBoolean();
            _printFutureOrderPhoneNumber = reader.ReadBoolean();
            _printGuestCount = reader.ReadBoolean();
            _printItemPrices = reader.ReadBoolean();
            _printMarketingCampaigns = reader.ReadBoolean();
            _printOrderId = reader.ReadBoolean();
            _printOrderNumber = reader.ReadBoolean();
            _printOrderTotal = reader.ReadBoolean();
            _printVoidChit = reader.ReadBoolean();
            _reprintPreviousItems = reader.ReadBoolean();
            _showItems = reader.ReadBoolean();
            _showModifiers = reader.ReadBoolean();
            _textSize = (ChitTextSize)reader.ReadByte();
            _trailerLines = reader.ReadInt32();
            _enableCALVAVEXSurveyCode = reader.ReadBoolean();
            _limitToItemGroup = reader.ReadBoolean();
            // PrintTotalItems and its group limit sit after the CALVAVEX and limit flags in the stream.
            // They are not next to PrintOrderTotal as in the declarations, so keep this position.
            _printTotalItems = reader.ReadBoolean();
            _printTotalItemsLimitedToItemGroup = reader.ReadInt32Null();
            // The count prefix that Write emits. A negative value makes the List constructor throw
            // ArgumentOutOfRangeException before the loop runs.
            var count = reader.ReadInt32();
            // Replaces the constructor's list rather than adding to it, so reading into an
            // existing instance does not duplicate groups.
            this.ModifierGroups = new List<ChitModifierGroup>(count);
            for (var index = 0; index < count; index++)
            {
                // Each group is read as a nested object. With a count of 0 the loop is skipped and
                // the list stays empty.
                var modifierGroup = reader.ReadObject<ChitModifierGroup>();
                this.ModifierGroups.Add(modifierGroup);
            }
            // PromiseTimeLabel and PrintBarcode follow the group list, so every group must be
            // consumed before these two reads line up.
            _promiseTimeLabel = reader.ReadStringNull();
            _printBarcode = reader.ReadBoolean();
        }

        /// <summary>
        /// Emits the base class's data, then this class's fields in the fixed sequence Read
        /// expects. A new field must go at the same position in both methods.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_cashInOutChitCount);
            writer.WriteBoolean(_consolidateLikeItems);
            writer.WriteStringNull(_editedItemLabel);
            writer.WriteInt32(_headerLines);
            writer.WriteStringNull(_itemNotePrefix);
            // Each enum is written as one byte through an unchecked cast. An underlying value
            // above 255 loses its high bits and reads back as a different value; for example, 256
            // comes back as 0.
            writer.WriteByte((byte)_itemPrintStyle);
            writer.WriteByte((byte)_itemPrintColor);
            writer.WriteByte((byte)_itemPrintTypeface);
            writer.WriteByte((byte)_itemPrintSize);
            writer.WriteByte((byte)_modifierCodePosition);
            writer.WriteByte((byte)_modifierPrintStyle);
            writer.WriteByte((byte)_modifierPrintColor);
            writer.WriteByte((byte)_modifierPrintTypeface);
            writer.WriteByte((byte)_modifierPrintSize);
            writer.WriteBoolean(_showOrderName);
            writer.WriteByte((byte)_orderNameLocation);
            writer.WriteByte((byte)_orderNameTextSize);
            writer.WriteBoolean(_printBalanceDue);
            writer.WriteBoolean(_printChitXOfY);
            writer.WriteBoolean(_printFutureOrderPhoneNumber);
            writer.WriteBoolean(_printGuestCount);
            writer.WriteBoolean(_printItemPrices);
            writer.WriteBoolean(_printMarketingCampaigns);
            writer.WriteBoolean(_printOrderId);
            writer.WriteBoolean(_printOrderNumber);
            writer.WriteBoolean(_printOrderTotal);
            writer.WriteBoolean(_printVoidChit);
            writer.WriteBoolean(_reprintPreviousItems);
            writer.WriteBoolean(_showItems);
            writer.WriteBoolean(_showModifiers);
            writer.WriteByte((byte)_textSize);
            writer.WriteInt32(_trailerLines);
            writer.WriteBoolean(_enableCALVAVEXSurveyCode);
            writer.WriteBoolean(_limitToItemGroup);
            writer.WriteBoolean(_printTotalItems);
            writer.WriteInt32Null(_printTotalItemsLimitedToItemGroup);
            // The count goes first so that Read can size the list and knows how many nested
            // objects to read. This line throws if ModifierGroups has been set to null.
            writer.WriteInt32(this.ModifierGroups.Count);
            foreach (var g in this.ModifierGroups)
            {
                writer.WriteObject(g);
            }
            writer.WriteStringNull(_promiseTimeLabel);
            writer.WriteBoolean(_printBarcode);
        }

        #endregion
    }
}
