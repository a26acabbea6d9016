/*
 * Holds the receipt printing options: which sections print, the typeface and size for several of
 * them, tax-free texts, a QR code URL and assorted flags. Every option is a property backed by a
 * private field and set through SetProperty. Read and Write persist all of them in one fixed
 * binary sequence after the base class's data. That sequence, not the order of the field
 * declarations, is the stored layout, and a group of six values sits at its tail.
 */
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    /// <summary>
    /// Several display options come in threes: a Show flag plus a FontTypeface and an
    /// OptionsFontSize. These cover the store ID, order ID, total, tender, order closed,
    /// zero-priced items and employee display name. The order number font pair has no Show flag of
    /// its own.
    /// </summary>
    [DataContract]
    public class ReceiptOptions : OwnedSettingsObject
    {
        /// <summary>
        /// Declaration order differs from the stream order in Read and Write. For example,
        /// _openPricePlu is declared third but stored near the end. Reordering these declarations
        /// changes nothing in the stream, while reordering Read or Write does.
        /// </summary>
        bool _consolidateLikeItems;
        bool _printBarCode;
        bool _openPricePlu;
        [SerializeNull]
        string _openPricePluText;
        bool _printCallOutNumber;
        /// <summary>
        /// Stored as a single byte through WriteByte and ReadByte, as are all the other typeface
        /// and size fields.
        /// </summary>
        FontTypeface _orderNumberFontTypeface;
        OptionsFontSize _orderNumberFontSize;
        /// <summary>
        /// The four flags declared from here to _printTotalItems are read one after another,
        /// followed by the nullable item group ID, then _printTotalTax and _printVoidedItems.
        /// </summary>
        bool _printOrderNumberWithCheckName;
        bool _printSubtotalBeforeReductions;
        bool _printTaxDetail;
        bool _printTotalItems;
        /// <summary>
        /// Nullable, so it goes through WriteInt32Null and ReadInt32Null rather than the plain
        /// boolean or byte calls around it.
        /// </summary>
        int? _printTotalItemsForItemGroupId;
        bool _printTotalTax;
        bool _printVoidedItems;
        bool _showEmployeeDisplayName;
        FontTypeface _employeeDisplayNameFontTypeface;
        OptionsFontSize _employeeDisplayNameFontSize;
        /// <summary>
        /// The flags for modifiers, notes, quantities, zero-priced modifiers and zero tax are
        /// stored as five consecutive booleans, in that order.
        /// </summary>
        bool _showModifiers;
        bool _showNotes;
        bool _showQuantities;
        bool _showZeroPricedModifiers;
        bool _showZeroTaxAmount;
        bool _limitToItemGroup;
        bool _taxFreeIndicatorEnabled;
        bool _taxFreeMessageEnabled;
        /// <summary>
        /// The tax-free strings and their enabled flags are separate fields, and each string keeps
        /// its value while its flag is false.
        /// </summary>
        [SerializeNull]
        string _taxFreeIndicator;
        [SerializeNull]
        string _taxFreeMessage;
        bool _printOrderName;
        bool _showStoreId;
        FontTypeface _storeIdFontTypeface;
        OptionsFontSize _storeIdFontSize;
        bool _showOrderId;
        FontTypeface _orderIdFontTypeface;
        OptionsFontSize _orderIdFontSize;
        bool _showTotal;
        FontTypeface _totalFontTypeface;
        OptionsFontSize _totalFontSize;
        bool _showTender;
        FontTypeface _tenderFontTypeface;
        OptionsFontSize _tenderFontSize;
        bool _showOrderClosed;
        FontTypeface _orderClosedFontTypeface;
        OptionsFontSize _orderClosedFontSize;
        bool _showZeroPricedItems;
        FontTypeface _zeroPricedItemsFontTypeface;
        OptionsFontSize _zeroPricedItemsFontSize;
        /// <summary>
        /// _showQrCode and _url are also adjacent in the stream: Read takes the flag first, then
        /// the string.
        /// </summary>
        bool _showQrCode;
        string _url;
        bool _alwaysPrint;
        /// <summary>
        /// _calvavexCode is the last value in the stream, so a new value placed after it must be
        /// added at the end of both Read and Write.
        /// </summary>
        bool _calvavexCode;

        /// <summary>
        /// Every property below follows one pattern: the getter returns its field, and the setter
        /// passes that field by reference to SetProperty. These accessors hold no logic of their
        /// own.
        /// </summary>
        [DataMember]
        public bool ConsolidateLikeItems
        {
            get { return _consolidateLikeItems; }
            set { SetProperty(ref _consolidateLikeItems, value); }
        }
        [DataMember]
        public bool PrintBarCode
        {
            get { return _printBarCode; }
            set { SetProperty(ref _printBarCode, value); }
        }
        [DataMember]
        public bool OpenPricePlu
        {
            get { return _openPricePlu; }
            set { SetProperty(ref _openPricePlu, value); }
        }
        [DataMember]
        public string OpenPricePluText
        {
            get { return _openPricePluText; }
            set { SetProperty(ref _openPricePluText, value); }
        }
        [DataMember]
        public bool PrintCallOutNumber
        {
            get { return _printCallOutNumber; }
            set { SetProperty(ref _printCallOutNumber, value); }
        }
        [DataMember]
        public bool PrintOrderNumberWithCheckName
        {
            get { return _printOrderNumberWithCheckName; }
            set { SetProperty(ref _printOrderNumberWithCheckName, value); }
        }
        [DataMember]
        public bool PrintSubtotalBeforeReductions
        {
            get { return _printSubtotalBeforeReductions; }
            set { SetProperty(ref _printSubtotalBeforeReductions, value); }
        }
        [DataMember]
        public bool PrintTaxDetail
        {
            get { return _printTaxDetail; }
            set { SetProperty(ref _printTaxDetail, value); }
        }
        [DataMember]
        public bool PrintTotalItems
        {
            get { return _printTotalItems; }
            set { SetProperty(ref _printTotalItems, value); }
        }
        /// <summary>
        /// May be null, and nothing here ties it to PrintTotalItems, so either can be set without
        /// the other.
        /// </summary>
        [DataMember]
        public int? PrintTotalItemsForItemGroupId
        {
            get { return _printTotalItemsForItemGroupId; }
            set { SetProperty(ref _printTotalItemsForItemGroupId, value); }
        }
        [DataMember]
        public bool PrintTotalTax
        {
            get { return _printTotalTax; }
            set { SetProperty(ref _printTotalTax, value); }
        }
        [DataMember]
        public bool PrintVoidedItems
        {
            get { return _printVoidedItems; }
            set { SetProperty(ref _printVoidedItems, value); }
        }
        /// <summary>
        /// Setting a Show flag does not change the matching font values, and those values are kept
        /// and persisted even while the flag is false.
        /// </summary>
        [DataMember]
        public bool ShowEmployeeDisplayName
        {
            get { return _showEmployeeDisplayName; }
            set { SetProperty(ref _showEmployeeDisplayName, value); }
        }
        [DataMember]
        public FontTypeface EmployeeDisplayNameFontTypeface
        {
            get { return _employeeDisplayNameFontTypeface; }
            set { SetProperty(ref _employeeDisplayNameFontTypeface, value); }
        }
        [DataMember]
        public OptionsFontSize EmployeeDisplayNameFontSize
        {
            get { return _employeeDisplayNameFontSize; }
            set { SetProperty(ref _employeeDisplayNameFontSize, value); }
        }
        [DataMember]
        public bool ShowModifiers
        {
            get { return _showModifiers; }
            set { SetProperty(ref _showModifiers, value); }
        }
        [DataMember]
        public bool ShowNotes
        {
            get { return _showNotes; }
            set { SetProperty(ref _showNotes, value); }
        }
        [DataMember]
        public bool ShowQuantities
        {
            get { return _showQuantities; }
            set { SetProperty(ref _showQuantities, value); }
        }
        [DataMember]
        public bool ShowZeroPricedModifiers
        {
            get { return _showZeroPricedModifiers; }
            set { SetProperty(ref _showZeroPricedModifiers, value); }
        }
        [DataMember]
        public bool ShowZeroTaxAmount
        {
            get { return _showZeroTaxAmount; }
            set { SetProperty(ref _showZeroTaxAmount, value); }
        }
        /// <summary>
        /// TaxFreeIndicator is stored much earlier in the stream than TaxFreeIndicatorEnabled. In
        /// Read, the indicator and message strings come mid-stream, while both enabled flags come
        /// near the end.
        /// </summary>
        [DataMember]
        public string TaxFreeIndicator
        {
            get { return _taxFreeIndicator; }
            set { SetProperty(ref _taxFreeIndicator, value); }
        }
        [DataMember]
        public bool TaxFreeIndicatorEnabled
        {
            get { return _taxFreeIndicatorEnabled; }
            set { SetProperty(ref _taxFreeIndicatorEnabled, value); }
        }
        [DataMember]
        public string TaxFreeMessage
        {
            get { return _taxFreeMessage; }
            set { SetProperty(ref _taxFreeMessage, value); }
        }
        [DataMember]
        public bool TaxFreeMessageEnabled
        {
            get { return _taxFreeMessageEnabled; }
            set { SetProperty(ref _taxFreeMessageEnabled, value); }
        }
        [DataMember]
        public bool PrintOrderName
        {
            get { return _printOrderName; }
            set { SetProperty(ref _printOrderName, value); }
        }
        [DataMember]
        public bool ShowStoreId
        {
            get { return _showStoreId; }
            set { SetProperty(ref _showStoreId, value); }
        }
        [DataMember]
        public FontTypeface StoreIdFontTypeface
        {
            get { return _storeIdFontTypeface; }
            set { SetProperty(ref _storeIdFontTypeface, value); }
        }
        [DataMember]
        public OptionsFontSize StoreIdFontSize
        {
            get { return _storeIdFontSize; }
            set { SetProperty(ref _storeIdFontSize, value); }
        }
        [DataMember]
        public FontTypeface OrderNumberFontTypeface
        {
            get { return _orderNumberFontTypeface; }
            set { SetProperty(ref _orderNumberFontTypeface, value); }
        }
        [DataMember]
        public OptionsFontSize OrderNumberFontSize
        {
            get { return _orderNumberFontSize; }
            set { SetProperty(ref _orderNumberFontSize, value); }
        }
        [DataMember]
        public bool ShowOrderId
        {
            get { return _showOrderId; }
            set { SetProperty(ref _showOrderId, value); }
        }
        [DataMember]
        public FontTypeface OrderIdFontTypeface
        {
            get { return _orderIdFontTypeface; }
            set { SetProperty(ref _orderIdFontTypeface, value); }
        }
        [DataMember]
        public OptionsFontSize OrderIdFontSize
        {
            get { return _orderIdFontSize; }
            set { SetProperty(ref _orderIdFontSize, value); }
        }
        [DataMember]
        public bool ShowTotal
        {
            get { return _showTotal; }
            set { SetProperty(ref _showTotal, value); }
        }
        [DataMember]
        public FontTypeface TotalFontTypeface
        {
            get { return _totalFontTypeface; }
            set { SetProperty(ref _totalFontTypeface, value); }
        }
        [DataMember]
        public OptionsFontSize TotalFontSize
        {
            get { return _totalFontSize; }
            set { SetProperty(ref _totalFontSize, value); }
        }
        [DataMember]
        public bool ShowTender
        {
            get { return _showTender; }
            set { SetProperty(ref _showTender, value); }
        }
        [DataMember]
        public FontTypeface TenderFontTypeface
        {
            get { return _tenderFontTypeface; }
            set { SetProperty(ref _tenderFontTypeface, value); }
        }
        [DataMember]
        public OptionsFontSize TenderFontSize
        {
            get { return _tenderFontSize; }
            set { SetProperty(ref _tenderFontSize, value); }
        }
        [DataMember]
        public bool ShowOrderClosed
        {
            get { return _showOrderClosed; }
            set { SetProperty(ref _showOrderClosed, value); }
        }
        [DataMember]
        public FontTypeface OrderClosedFontTypeface
        {
            get { return _orderClosedFontTypeface; }
            set { SetProperty(ref _orderClosedFontTypeface, value); }
        }
        [DataMember]
        public OptionsFontSize OrderClosedFontSize
        {
            get { return _orderClosedFontSize; }
            set { SetProperty(ref _orderClosedFontSize, value); }
        }
        [DataMember]
        public bool ShowZeroPricedItems
        {
            get { return _showZeroPricedItems; }
            set { SetProperty(ref _showZeroPricedItems, value); }
        }
        [DataMember]
        public FontTypeface ZeroPricedItemsFontTypeface
        {
            get { return _zeroPricedItemsFontTypeface; }
            set { SetProperty(ref _zeroPricedItemsFontTypeface, value); }
        }
        [DataMember]
        public OptionsFontSize ZeroPricedItemsFontSize
        {
            get { return _zeroPricedItemsFontSize; }
            set { SetProperty(ref _zeroPricedItemsFontSize, value); }
        }
        [DataMember]
        public bool LimitToItemGroup
        {
            get { return _limitToItemGroup; }
            set { SetProperty(ref _limitToItemGroup, value); }
        }
        [DataMember]
        public bool ShowQrCode
        {
            get { return _showQrCode; }
            set { SetProperty(ref _showQrCode, value); }
        }
        [DataMember]
        public string Url
        {
            get { return _url; }
            set { SetProperty(ref _url, value); }
        }
        [DataMember]
        public bool AlwaysPrint
        {
            get { return _alwaysPrint; }
            set { SetProperty(ref _alwaysPrint, value); }
        }
        [DataMember]
        public bool CalvavexCode
        {
            get { return _calvavexCode; }
            set { SetProperty(ref _calvavexCode, value); }
        }

        /// <summary>
        /// Loads the fields in exactly the order Write produced them, after base.Read has consumed
        /// the base class's part. Fields are assigned directly, so SetProperty is not invoked while
        /// loading. Nothing in the stream marks which value is which, so one call out of step
        /// shifts every value after it. An example is reading a byte where Write put a boolean.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // The base data comes first because Write emits it first; without this call, the first
            // boolean read would land on base data.
            base.Read(reader);
            _consolidateLikeItems = reader.ReadBoolean();
            _printBarCode = reader.ReadBoolean();
            _printCallOutNumber = reader.ReadBoolean();
            // The casts from byte accept any value, so a byte that names no FontTypeface or
            // OptionsFontSize member still loads without error, as an unnamed enum value.
            _orderNumberFontTypeface = (FontTypeface)reader.ReadByte();
            _orderNumberFontSize = (OptionsFontSize)reader.ReadByte();
            _printOrderNumberWithCheckName = reader.ReadBoolean();
            _printSubtotalBeforeReductions = reader.ReadBoolean();
            _printTaxDetail = reader.ReadBoolean();
            _printTotalItems = reader.ReadBoolean();
            // The only nullable integer in the stream, matched by WriteInt32Null in Write.
            _printTotalItemsForItemGroupId = reader.ReadInt32Null();
            _printTotalTax = reader.ReadBoolean();
            _printVoidedItems = reader.ReadBoolean();
            _showEmployeeDisplayName = reader.ReadBoolean();
            _employeeDisplayNameFontTypeface = (FontTypeface)reader.ReadByte();
            _employeeDisplayNameFontSize = (OptionsFontSize)reader.ReadByte();
            _showModifiers = reader.ReadBoolean();
            _showNotes = reader.ReadBoolean();
            _showQuantities = reader.ReadBoolean();
            _showZeroPricedModifiers = reader.ReadBoolean();
            _showZeroTaxAmount = reader.ReadBoolean();
            // The two tax-free strings sit here, between the zero-tax flag and the order name
            // flag. Their enabled flags are read only after _limitToItemGroup.
            _taxFreeIndicator = reader.ReadStringNull();
            _taxFreeMessage = reader.ReadStringNull();
            _printOrderName = reader.ReadBoolean();
            // Each group from here on is a Show flag followed by its typeface byte and size byte.
            // The groups repeat for store ID, order ID, total, tender, order closed and
            // zero-priced items.
            _showStoreId = reader.ReadBoolean();
            _storeIdFontTypeface = (FontTypeface)reader.ReadByte();
            _storeIdFontSize = (OptionsFontSize)reader.ReadByte();
            _showOrderId = reader.ReadBoolean();
            _orderIdFontTypeface = (FontTypeface)reader.ReadByte();
            _orderIdFontSize = (OptionsFontSize)reader.ReadByte();
            _showTotal = reader.ReadBoolean();
            _totalFontTypeface = (FontTypeface)reader.ReadByte();
            _totalFontSize = (OptionsFontSize)reader.ReadByte();
            _showTender = reader.ReadBoolean();
            _tenderFontTypeface = (FontTypeface)reader.ReadByte();
            _tenderFontSize = (OptionsFontSize)reader.ReadByte();
            _showOrderClosed = reader.ReadBoolean();
            _orderClosedFontTypeface = (FontTypeface)reader.ReadByte();
            _orderClosedFontSize = (OptionsFontSize)reader.ReadByte();
            _showZeroPricedItems = reader.ReadBoolean();
            _zeroPricedItemsFontTypeface = (FontTypeface)reader.ReadByte();
            _zeroPricedItemsFontSize = (OptionsFontSize)reader.ReadByte();
            // After the font groups, the stream holds the item group limit, then the two tax-free
            // flags, then the six values at the tail.
            _limitToItemGroup = reader.ReadBoolean();
            _taxFreeIndicatorEnabled = reader.ReadBoolean();
            _taxFreeMessageEnabled = reader.ReadBoolean();
            // The open price PLU values, QR code, URL, always print and CalvavexCode come last, after
            // the older values, so they must stay at the end in this order.
            _openPricePlu = reader.ReadBoolean();
            _openPricePluText = reader.ReadStringNull();
            _showQrCode = reader.ReadBoolean();
            _url = reader.ReadStringNull();
            _alwaysPrint = reader.ReadBoolean();
            _calvavexCode = reader.ReadBoolean();
        }

        /// <summary>
        /// Emits each field in the same sequence Read consumes it, starting with the base class's
        /// data. Any field added to one method needs the matching call at the same position in the
        /// other.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(_consolidateLikeItems);
            writer.WriteBoolean(_printBarCode);
            writer.WriteBoolean(_printCallOutNumber);
            // Enum values are narrowed to a byte, and the cast keeps only the low eight bits. An
            // underlying value of 300, for example, would be written as 44 and read back as 44.
            writer.WriteByte((byte)_orderNumberFontTypeface);
            writer.WriteByte((byte)_orderNumberFontSize);
            writer.WriteBoolean(_printOrderNumberWithCheckName);
            writer.WriteBoolean(_printSubtotalBeforeReductions);
            writer.WriteBoolean(_printTaxDetail);
            writer.WriteBoolean(_printTotalItems);
            // Written with the nullable call so that ReadInt32Null in Read sees the same form.
            writer.WriteInt32Null(_printTotalItemsForItemGroupId);
            writer.WriteBoolean(_printTotalTax);
            writer.WriteBoolean(_printVoidedItems);
            writer.WriteBoolean(_showEmployeeDisplayName);
            writer.WriteByte((byte)_employeeDisplayNameFontTypeface);
            writer.WriteByte((byte)_employeeDisplayNameFontSize);
            writer.WriteBoolean(_showModifiers);
            writer.WriteBoolean(_showNotes);
            writer.WriteBoolean(_showQuantities);
            writer.WriteBoolean(_showZeroPricedModifiers);
            writer.WriteBoolean(_showZeroTaxAmount);
            writer.WriteStringNull(_taxFreeIndicator);
            writer.WriteStringNull(_taxFreeMessage);
            writer.WriteBoolean(_printOrderName);
            writer.WriteBoolean(_showStoreId);
            writer.WriteByte((byte)_storeIdFontTypeface);
            writer.WriteByte((byte)_storeIdFontSize);
            writer.WriteBoolean(_showOrderId);
            writer.WriteByte((byte)_orderIdFontTypeface);
            writer.WriteByte((byte)_orderIdFontSize);
            writer.WriteBoolean(_showTotal);
            writer.WriteByte((byte)_totalFontTypeface);
            writer.WriteByte((byte)_totalFontSize);
            writer.WriteBoolean(_showTender);
            writer.WriteByte((byte)_tenderFontTypeface);
            writer.WriteByte((byte)_tenderFontSize);
            writer.WriteBoolean(_showOrderClosed);
            writer.WriteByte((byte)_orderClosedFontTypeface);
            writer.WriteByte((byte)_orderClosedFontSize);
            writer.WriteBoolean(_showZeroPricedItems);
            writer.WriteByte((byte)_zeroPricedItemsFontTypeface);
            writer.WriteByte((byte)_zeroPricedItemsFontSize);
            writer.WriteBoolean(_limitToItemGroup);
            writer.WriteBoolean(_taxFreeIndicatorEnabled);
            writer.WriteBoolean(_taxFreeMessageEnabled);
            // The tail starts here. These six calls mirror the last six reads in Read, from the
            // open price PLU flag through _calvavexCode.
            writer.WriteBoolean(_openPricePlu);
            writer.WriteStringNull(_openPricePluText);
            writer.WriteBoolean(_showQrCode);
            writer.WriteStringNull(_url);
            writer.WriteBoolean(_alwaysPrint);
            // The last value written; a value placed after it needs its read placed after
            // _calvavexCode in Read.
            writer.WriteBoolean(_calvavexCode);
        }
    }
}
