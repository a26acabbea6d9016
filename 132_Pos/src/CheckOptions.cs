/*
 * Holds the settings that shape a printed check: which sections appear (store id, order id, total,
 * tender, order closed, zero-priced items, voided items, taxes, modifiers, notes) and the typeface
 * and size used for several of them. The same properties travel in two formats: a name-keyed XML
 * form through IXmlSerialize, where each read passes a fallback for an absent element, and a
 * positional binary form through ISerialize, where a field is known only by its place in the
 * stream. The constructor seeds the font settings and a group of visibility flags, and the XML
 * Read fallbacks repeat those values, so each default is spelled out in up to four places that
 * must agree.
 */
using System;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Properties not assigned in the constructor keep their type defaults until a Read runs: false
    /// for the bools, null for the strings and for the nullable group id.
    /// </summary>
    [Serializable]
    public class CheckOptions : ISerialize, IXmlSerialize
    {
        [XmlSerializeDefault("false")]
        public bool ConsolidateLikeItems { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintBarCode { get; set; }

        /// <summary>
        /// OpenPricePlu and OpenPricePluText sit next to each other in both formats, the flag first
        /// and then the text, in XML and binary alike.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool OpenPricePlu { get; set; }

        /// <summary>
        /// This string has no fallback constant in XML Read; the call passes its current value, so
        /// an absent element leaves whatever the object already held, which is null right after
        /// construction.
        /// </summary>
        [SerializeNull]
        public string OpenPricePluText { get; set; }

        [XmlSerializeDefault("true")]
        public bool PrintOrderName { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintCallOutNumber { get; set; }

        /// <summary>
        /// Each printable section with a font pair stores a FontTypeface and an OptionsFontSize;
        /// for the order number the constructor, XML Read and XML Write all use Bold and
        /// DoubleHeightWidth.
        /// </summary>
        [XmlSerializeDefault("FontTypeface.Bold")]
        public FontTypeface OrderNumberFontTypeface { get; set; }

        [XmlSerializeDefault("OptionsFontSize.DoubleHeightWidth")]
        public OptionsFontSize OrderNumberFontSize { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintOrderNumberWithCheckName { get; set; }

        [XmlSerializeDefault("true")]
        public bool PrintSubtotalBeforeReductions { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintTotalItems { get; set; }

        /// <summary>
        /// A nullable id: null is the XML fallback, and the binary form writes it with the nullable
        /// int writer, so the absent case survives both round trips.
        /// </summary>
        [XmlSerializeDefault("null")]
        public int? PrintTotalItemsForItemGroupId { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintTaxDetail { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintTotalTax { get; set; }

        [XmlSerializeDefault("true")]
        public bool PrintVoidedItems { get; set; }

        /// <summary>
        /// The XML Read fallback for this flag is true, while a freshly constructed object leaves
        /// it false, since the constructor does not assign it.
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool ShowEmployeeDisplayName { get; set; }

        [XmlSerializeDefault("FontTypeface.Normal")]
        public FontTypeface EmployeeDisplayNameFontTypeface { get; set; }

        [XmlSerializeDefault("OptionsFontSize.Standard")]
        public OptionsFontSize EmployeeDisplayNameFontSize { get; set; }

        [XmlSerializeDefault("true")]
        public bool ShowModifiers { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowNotes { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowQuantities { get; set; }

        [XmlSerializeDefault("true")]
        public bool ShowZeroPricedModifiers { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowZeroTaxAmount { get; set; }

        [XmlSerializeDefault("true")]
        public bool TaxFreeIndicatorEnabled { get; set; }

        /// <summary>
        /// Read together with TaxFreeIndicatorEnabled by nothing in this class; the flag and the
        /// text are stored independently in both formats.
        /// </summary>
        [SerializeNull]
        public string TaxFreeIndicator { get; set; }

        [XmlSerializeDefault("true")]
        public bool TaxFreeMessageEnabled { get; set; }

        [SerializeNull]
        public string TaxFreeMessage { get; set; }

        /// <summary>
        /// The constructor and the XML Read fallback both make this true, so a new object and an
        /// XML document without the element give the same result.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool ShowStoreId { get; set; }

        [XmlSerializeDefault("FontTypeface.Bold")]
        public FontTypeface StoreIdFontTypeface { get; set; }

        [XmlSerializeDefault("OptionsFontSize.DoubleHeight")]
        public OptionsFontSize StoreIdFontSize { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowOrderId { get; set; }

        [XmlSerializeDefault("FontTypeface.Normal")]
        public FontTypeface OrderIdFontTypeface { get; set; }

        [XmlSerializeDefault("OptionsFontSize.Standard")]
        public OptionsFontSize OrderIdFontSize { get; set; }

        /// <summary>
        /// Like ShowStoreId, ShowOrderId, ShowTender and ShowOrderClosed, this is set true by the
        /// constructor and falls back to true in XML Read.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool ShowTotal { get; set; }

        [XmlSerializeDefault("FontTypeface.Normal")]
        public FontTypeface TotalFontTypeface { get; set; }

        [XmlSerializeDefault("OptionsFontSize.Standard")]
        public OptionsFontSize TotalFontSize { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowTender { get; set; }

        [XmlSerializeDefault("FontTypeface.Normal")]
        public FontTypeface TenderFontTypeface { get; set; }

        [XmlSerializeDefault("OptionsFontSize.Standard")]
        public OptionsFontSize TenderFontSize { get; set; }

        [XmlSerializeDefault("true")]
        public bool ShowOrderClosed { get; set; }

        [XmlSerializeDefault("FontTypeface.Normal")]
        public FontTypeface OrderClosedFontTypeface { get; set; }

        [XmlSerializeDefault("OptionsFontSize.Standard")]
        public OptionsFontSize OrderClosedFontSize { get; set; }

        [XmlSerializeDefault("true")]
        public bool ShowZeroPricedItems { get; set; }

        [XmlSerializeDefault("FontTypeface.Normal")]
        public FontTypeface ZeroPricedItemsFontTypeface { get; set; }

        [XmlSerializeDefault("OptionsFontSize.Standard")]
        public OptionsFontSize ZeroPricedItemsFontSize { get; set; }

        /// <summary>
        /// Unlike the other flags, XML Read falls back to the current value here and XML Write
        /// passes no default, so an absent element keeps the false left by the constructor.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool LimitToItemGroup { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowQrCode { get; set; }

        /// <summary>
        /// Stored right after ShowQrCode in both formats; as with the other strings, XML Read keeps
        /// the current value when the element is missing.
        /// </summary>
        [SerializeNull]
        public string Url { get; set; }

        /// <summary>
        /// AlwaysPrint and CalvavexCode are the last two values in the binary stream, so the binary
        /// Read stops after reading them.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool AlwaysPrint { get; set; }

        [XmlSerializeDefault("false")]
        public bool CalvavexCode { get; set; }

        /// <summary>
        /// Assigns only the font pairs and the visibility flags for store id, order id, total,
        /// tender, order closed and zero-priced items, matching the fallbacks used by XML Read.
        /// </summary>
        public CheckOptions()
        {
            EmployeeDisplayNameFontTypeface = FontTypeface.Normal;
            EmployeeDisplayNameFontSize = OptionsFontSize.Standard;

            // Three-line groups pair each visibility flag with its typeface and size, in the same
            // order used by both serializers.
            ShowStoreId = true;
            StoreIdFontTypeface = FontTypeface.Bold;
            StoreIdFontSize = OptionsFontSize.DoubleHeight;

            OrderNumberFontTypeface = FontTypeface.Bold;
            OrderNumberFontSize = OptionsFontSize.DoubleHeightWidth;

            ShowOrderId = true;
            OrderIdFontTypeface = FontTypeface.Normal;
            OrderIdFontSize = OptionsFontSize.Standard;

            ShowTotal = true;
            TotalFontTypeface = FontTypeface.Normal;
            TotalFontSize = OptionsFontSize.Standard;

            ShowTender = true;
            TenderFontTypeface = FontTypeface.Normal;
            TenderFontSize = OptionsFontSize.Standard;

            ShowOrderClosed = true;
            OrderClosedFontTypeface = FontTypeface.Normal;
            OrderClosedFontSize = OptionsFontSize.Standard;

            ShowZeroPricedItems = true;
            ZeroPricedItemsFontTypeface = FontTypeface.Normal;
            ZeroPricedItemsFontSize = OptionsFontSize.Standard;
        }

        /// <summary>
        /// Rebuilds every property from XML by element name, so the order of these calls does not
        /// need to match XML Write.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each element name comes from nameof, so renaming a property changes the key it is
            // read under; a stored document keyed by the old name would then fall back to the
            // value given here.
            ConsolidateLikeItems = reader.ReadBoolean(nameof(ConsolidateLikeItems), false);
            PrintBarCode = reader.ReadBoolean(nameof(PrintBarCode), false);
            PrintCallOutNumber = reader.ReadBoolean(nameof(PrintCallOutNumber), false);
            // Enums are read by name with a typed fallback; here an absent element yields Bold and
            // DoubleHeightWidth, the same values the constructor sets.
            OrderNumberFontTypeface = reader.ReadEnum<FontTypeface>(nameof(OrderNumberFontTypeface), FontTypeface.Bold);
            OrderNumberFontSize = reader.ReadEnum<OptionsFontSize>(nameof(OrderNumberFontSize), OptionsFontSize.DoubleHeightWidth);
            PrintOrderNumberWithCheckName = reader.ReadBoolean(nameof(PrintOrderNumberWithCheckName), false);
            PrintSubtotalBeforeReductions = reader.ReadBoolean(nameof(PrintSubtotalBeforeReductions), true);
            PrintTaxDetail = reader.ReadBoolean(nameof(PrintTaxDetail), false);
            PrintTotalItems = reader.ReadBoolean(nameof(PrintTotalItems), false);
            // The nullable reader takes null as its fallback, so a missing element clears any
            // group id already present.
            PrintTotalItemsForItemGroupId = reader.ReadInt32Null(nameof(PrintTotalItemsForItemGroupId), null);
            PrintTotalTax = reader.ReadBoolean(nameof(PrintTotalTax), false);
            PrintVoidedItems = reader.ReadBoolean(nameof(PrintVoidedItems), true);
            ShowEmployeeDisplayName = reader.ReadBoolean(nameof(ShowEmployeeDisplayName), true);
            EmployeeDisplayNameFontTypeface = reader.ReadEnum<FontTypeface>(nameof(EmployeeDisplayNameFontTypeface), FontTypeface.Normal);
            EmployeeDisplayNameFontSize = reader.ReadEnum<OptionsFontSize>(nameof(EmployeeDisplayNameFontSize), OptionsFontSize.Standard);
            ShowModifiers = reader.ReadBoolean(nameof(ShowModifiers), true);
            ShowNotes = reader.ReadBoolean(nameof(ShowNotes), false);
            ShowQuantities = reader.ReadBoolean(nameof(ShowQuantities), false);
            ShowZeroPricedModifiers = reader.ReadBoolean(nameof(ShowZeroPricedModifiers), true);
            ShowZeroTaxAmount = reader.ReadBoolean(nameof(ShowZeroTaxAmount), false);
            // Passing the current value as the fallback means a missing TaxFreeIndicator keeps
            // what the object had before Read, rather than resetting it.
            TaxFreeIndicator = reader.ReadString(nameof(TaxFreeIndicator), TaxFreeIndicator);
            TaxFreeMessage = reader.ReadString(nameof(TaxFreeMessage), TaxFreeMessage);
            PrintOrderName = reader.ReadBoolean(nameof(PrintOrderName), true);
            // Falls back to true, matching the constructor, so a missing ShowStoreId element
            // leaves the store id shown.
            ShowStoreId = reader.ReadBoolean(nameof(ShowStoreId), true);
            StoreIdFontTypeface = reader.ReadEnum<FontTypeface>(nameof(StoreIdFontTypeface), FontTypeface.Bold);
            StoreIdFontSize = reader.ReadEnum<OptionsFontSize>(nameof(StoreIdFontSize), OptionsFontSize.DoubleHeight);
            ShowOrderId = reader.ReadBoolean(nameof(ShowOrderId), true);
            OrderIdFontTypeface = reader.ReadEnum<FontTypeface>(nameof(OrderIdFontTypeface), FontTypeface.Normal);
            OrderIdFontSize = reader.ReadEnum<OptionsFontSize>(nameof(OrderIdFontSize), OptionsFontSize.Standard);
            ShowTotal = reader.ReadBoolean(nameof(ShowTotal), true);
            TotalFontTypeface = reader.ReadEnum<FontTypeface>(nameof(TotalFontTypeface), FontTypeface.Normal);
            TotalFontSize = reader.ReadEnum<OptionsFontSize>(nameof(TotalFontSize), OptionsFontSize.Standard);
            ShowTender = reader.ReadBoolean(nameof(ShowTender), true);
            TenderFontTypeface = reader.ReadEnum<FontTypeface>(nameof(TenderFontTypeface), FontTypeface.Normal);
            TenderFontSize = reader.ReadEnum<OptionsFontSize>(nameof(TenderFontSize), OptionsFontSize.Standard);
            ShowOrderClosed = reader.ReadBoolean(nameof(ShowOrderClosed), true);
            OrderClosedFontTypeface = reader.ReadEnum<FontTypeface>(nameof(OrderClosedFontTypeface), FontTypeface.Normal);
            OrderClosedFontSize = reader.ReadEnum<OptionsFontSize>(nameof(OrderClosedFontSize), OptionsFontSize.Standard);
            ShowZeroPricedItems = reader.ReadBoolean(nameof(ShowZeroPricedItems), true);
            ZeroPricedItemsFontTypeface = reader.ReadEnum<FontTypeface>(nameof(ZeroPricedItemsFontTypeface), FontTypeface.Normal);
            ZeroPricedItemsFontSize = reader.ReadEnum<OptionsFontSize>(nameof(ZeroPricedItemsFontSize), OptionsFontSize.Standard);
            // The fallback is the property's own current value, so reading into a fresh object
            // yields false when the element is absent.
            LimitToItemGroup = reader.ReadBoolean(nameof(LimitToItemGroup), LimitToItemGroup);
            TaxFreeIndicatorEnabled = reader.ReadBoolean(nameof(TaxFreeIndicatorEnabled), true);
            TaxFreeMessageEnabled = reader.ReadBoolean(nameof(TaxFreeMessageEnabled), true);
            OpenPricePlu = reader.ReadBoolean(nameof(OpenPricePlu), false);
            // OpenPricePluText and Url follow the same keep-current-value rule as the tax-free
            // strings.
            OpenPricePluText = reader.ReadString(nameof(OpenPricePluText), OpenPricePluText);
            ShowQrCode = reader.ReadBoolean(nameof(ShowQrCode), false);
            Url = reader.ReadString(nameof(Url), Url);
            AlwaysPrint = reader.ReadBoolean(nameof(AlwaysPrint), false);
            CalvavexCode = reader.ReadBoolean(nameof(CalvavexCode), false);
        }

        /// <summary>
        /// Writes every property by element name; each call's last argument repeats the fallback
        /// that XML Read uses for the same element, so a changed default must be changed in both
        /// methods.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // For example, ConsolidateLikeItems passes false here and XML Read also falls back to
            // false, so the pair stays consistent.
            writer.WriteBoolean(nameof(ConsolidateLikeItems), ConsolidateLikeItems, false);
            writer.WriteBoolean(nameof(PrintBarCode), PrintBarCode, false);
            writer.WriteBoolean(nameof(PrintCallOutNumber), PrintCallOutNumber, false);
            writer.WriteEnum<FontTypeface>(nameof(OrderNumberFontTypeface), OrderNumberFontTypeface, FontTypeface.Bold);
            writer.WriteEnum<OptionsFontSize>(nameof(OrderNumberFontSize), OrderNumberFontSize, OptionsFontSize.DoubleHeightWidth);
            writer.WriteBoolean(nameof(PrintOrderNumberWithCheckName), PrintOrderNumberWithCheckName, false);
            writer.WriteBoolean(nameof(PrintSubtotalBeforeReductions), PrintSubtotalBeforeReductions, true);
            writer.WriteBoolean(nameof(PrintTaxDetail), PrintTaxDetail, false);
            writer.WriteBoolean(nameof(PrintTotalItems), PrintTotalItems, false);
            // The nullable writer receives null as its default, matching the null fallback in XML
            // Read.
            writer.WriteInt32Null(nameof(PrintTotalItemsForItemGroupId), PrintTotalItemsForItemGroupId, null);
            writer.WriteBoolean(nameof(PrintTotalTax), PrintTotalTax, false);
            writer.WriteBoolean(nameof(PrintVoidedItems), PrintVoidedItems, true);
            writer.WriteBoolean(nameof(ShowEmployeeDisplayName), ShowEmployeeDisplayName, true);
            writer.WriteEnum<FontTypeface>(nameof(EmployeeDisplayNameFontTypeface), EmployeeDisplayNameFontTypeface, FontTypeface.Normal);
            writer.WriteEnum<OptionsFontSize>(nameof(EmployeeDisplayNameFontSize), EmployeeDisplayNameFontSize, OptionsFontSize.Standard);
            writer.WriteBoolean(nameof(ShowModifiers), ShowModifiers, true);
            writer.WriteBoolean(nameof(ShowNotes), ShowNotes, false);
            writer.WriteBoolean(nameof(ShowQuantities), ShowQuantities, false);
            writer.WriteBoolean(nameof(ShowZeroPricedModifiers), ShowZeroPricedModifiers, true);
            writer.WriteBoolean(nameof(ShowZeroTaxAmount), ShowZeroTaxAmount, false);
            // String writes take no default argument, matching XML Read, which falls back to the
            // current value instead of a constant.
            writer.WriteString(nameof(TaxFreeIndicator), TaxFreeIndicator);
            writer.WriteString(nameof(TaxFreeMessage), TaxFreeMessage);
            writer.WriteBoolean(nameof(PrintOrderName), PrintOrderName, true);
            writer.WriteBoolean(nameof(ShowStoreId), ShowStoreId, true);
            writer.WriteEnum<FontTypeface>(nameof(StoreIdFontTypeface), StoreIdFontTypeface, FontTypeface.Bold);
            writer.WriteEnum<OptionsFontSize>(nameof(StoreIdFontSize), StoreIdFontSize, OptionsFontSize.DoubleHeight);
            writer.WriteBoolean(nameof(ShowOrderId), ShowOrderId, true);
            writer.WriteEnum<FontTypeface>(nameof(OrderIdFontTypeface), OrderIdFontTypeface, FontTypeface.Normal);
            writer.WriteEnum<OptionsFontSize>(nameof(OrderIdFontSize), OrderIdFontSize, OptionsFontSize.Standard);
            writer.WriteBoolean(nameof(ShowTotal), ShowTotal, true);
            writer.WriteEnum<FontTypeface>(nameof(TotalFontTypeface), TotalFontTypeface, FontTypeface.Normal);
            writer.WriteEnum<OptionsFontSize>(nameof(TotalFontSize), TotalFontSize, OptionsFontSize.Standard);
            writer.WriteBoolean(nameof(ShowTender), ShowTender, true);
            writer.WriteEnum<FontTypeface>(nameof(TenderFontTypeface), TenderFontTypeface, FontTypeface.Normal);
            writer.WriteEnum<OptionsFontSize>(nameof(TenderFontSize), TenderFontSize, OptionsFontSize.Standard);
            writer.WriteBoolean(nameof(ShowOrderClosed), ShowOrderClosed, true);
            writer.WriteEnum<FontTypeface>(nameof(OrderClosedFontTypeface), OrderClosedFontTypeface, FontTypeface.Normal);
            writer.WriteEnum<OptionsFontSize>(nameof(OrderClosedFontSize), OrderClosedFontSize, OptionsFontSize.Standard);
            writer.WriteBoolean(nameof(ShowZeroPricedItems), ShowZeroPricedItems, true);
            writer.WriteEnum<FontTypeface>(nameof(ZeroPricedItemsFontTypeface), ZeroPricedItemsFontTypeface, FontTypeface.Normal);
            writer.WriteEnum<OptionsFontSize>(nameof(ZeroPricedItemsFontSize), ZeroPricedItemsFontSize, OptionsFontSize.Standard);
            // LimitToItemGroup is the only bool written without a default argument, mirroring its
            // XML Read call.
            writer.WriteBoolean(nameof(LimitToItemGroup), LimitToItemGroup);
            writer.WriteBoolean(nameof(TaxFreeIndicatorEnabled), TaxFreeIndicatorEnabled, true);
            writer.WriteBoolean(nameof(TaxFreeMessageEnabled), TaxFreeMessageEnabled, true);
            writer.WriteBoolean(nameof(OpenPricePlu), OpenPricePlu, false);
            writer.WriteString(nameof(OpenPricePluText), OpenPricePluText);
            writer.WriteBoolean(nameof(ShowQrCode), ShowQrCode, false);
            writer.WriteString(nameof(Url), Url);
            writer.WriteBoolean(nameof(AlwaysPrint), AlwaysPrint, false);
            writer.WriteBoolean(nameof(CalvavexCode), CalvavexCode, false);
        }

        /// <summary>
        /// Reads fields strictly by position: each call consumes the next value, so this sequence
        /// must stay identical to binary Write, and a field added to one method must be added at
        /// the same place in the other.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // There are no names or fallbacks here, so a stream shorter or ordered differently
            // from what Write produced would shift every later field.
            ConsolidateLikeItems = reader.ReadBoolean();
            PrintBarCode = reader.ReadBoolean();
            PrintCallOutNumber = reader.ReadBoolean();
            // The byte is cast to the enum without a range check, so a byte value that matches no
            // member still becomes an enum value.
            OrderNumberFontTypeface = (FontTypeface)reader.ReadByte();
            OrderNumberFontSize = (OptionsFontSize)reader.ReadByte();
            PrintOrderNumberWithCheckName = reader.ReadBoolean();
            PrintSubtotalBeforeReductions = reader.ReadBoolean();
            PrintTaxDetail = reader.ReadBoolean();
            PrintTotalItems = reader.ReadBoolean();
            // The nullable int reader restores PrintTotalItemsForItemGroupId including the null
            // case written by WriteInt32Null.
            PrintTotalItemsForItemGroupId = reader.ReadInt32Null();
            PrintTotalTax = reader.ReadBoolean();
            PrintVoidedItems = reader.ReadBoolean();
            ShowEmployeeDisplayName = reader.ReadBoolean();
            EmployeeDisplayNameFontTypeface = (FontTypeface)reader.ReadByte();
            EmployeeDisplayNameFontSize = (OptionsFontSize)reader.ReadByte();
            ShowModifiers = reader.ReadBoolean();
            ShowNotes = reader.ReadBoolean();
            ShowQuantities = reader.ReadBoolean();
            ShowZeroPricedModifiers = reader.ReadBoolean();
            ShowZeroTaxAmount = reader.ReadBoolean();
            // Null-aware string reads pair with WriteStringNull, so a null TaxFreeIndicator or
            // TaxFreeMessage comes back as null.
            TaxFreeIndicator = reader.ReadStringNull();
            TaxFreeMessage = reader.ReadStringNull();
            PrintOrderName = reader.ReadBoolean();
            ShowStoreId = reader.ReadBoolean();
            StoreIdFontTypeface = (FontTypeface)reader.ReadByte();
            StoreIdFontSize = (OptionsFontSize)reader.ReadByte();
            ShowOrderId = reader.ReadBoolean();
            OrderIdFontTypeface = (FontTypeface)reader.ReadByte();
            OrderIdFontSize = (OptionsFontSize)reader.ReadByte();
            ShowTotal = reader.ReadBoolean();
            TotalFontTypeface = (FontTypeface)reader.ReadByte();
            TotalFontSize = (OptionsFontSize)reader.ReadByte();
            ShowTender = reader.ReadBoolean();
            TenderFontTypeface = (FontTypeface)reader.ReadByte();
            TenderFontSize = (OptionsFontSize)reader.ReadByte();
            ShowOrderClosed = reader.ReadBoolean();
            OrderClosedFontTypeface = (FontTypeface)reader.ReadByte();
            OrderClosedFontSize = (OptionsFontSize)reader.ReadByte();
            ShowZeroPricedItems = reader.ReadBoolean();
            ZeroPricedItemsFontTypeface = (FontTypeface)reader.ReadByte();
            ZeroPricedItemsFontSize = (OptionsFontSize)reader.ReadByte();
            // LimitToItemGroup closes the block of font pairs; the fields after it follow in the
            // same order as in Write.
            LimitToItemGroup = reader.ReadBoolean();

            // The two tax-free enable flags come after LimitToItemGroup in the stream, separate
            // from their strings, which come much earlier.
            TaxFreeIndicatorEnabled = reader.ReadBoolean();
            TaxFreeMessageEnabled = reader.ReadBoolean();

            // OpenPricePlu is followed at once by its nullable text, as in Write.
            OpenPricePlu = reader.ReadBoolean();
            OpenPricePluText = reader.ReadStringNull();

            // ShowQrCode is followed directly by the nullable Url.
            ShowQrCode = reader.ReadBoolean();
            Url = reader.ReadStringNull();

            AlwaysPrint = reader.ReadBoolean();

            // CalvavexCode is the final value, read last to match the final write.
            CalvavexCode = reader.ReadBoolean();
        }

        /// <summary>
        /// Emits the same properties in the same order binary Read consumes them, writing bools,
        /// single bytes for enums, a nullable int and nullable strings.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(ConsolidateLikeItems);
            writer.WriteBoolean(PrintBarCode);
            writer.WriteBoolean(PrintCallOutNumber);
            // The cast to byte keeps only the low 8 bits, so each FontTypeface and OptionsFontSize
            // value must fit in a byte to round-trip through Read.
            writer.WriteByte((byte)OrderNumberFontTypeface);
            writer.WriteByte((byte)OrderNumberFontSize);
            writer.WriteBoolean(PrintOrderNumberWithCheckName);
            writer.WriteBoolean(PrintSubtotalBeforeReductions);
            writer.WriteBoolean(PrintTaxDetail);
            writer.WriteBoolean(PrintTotalItems);
            // The nullable int writer lets Read tell a missing group id from a real one.
            writer.WriteInt32Null(PrintTotalItemsForItemGroupId);
            writer.WriteBoolean(PrintTotalTax);
            writer.WriteBoolean(PrintVoidedItems);
            writer.WriteBoolean(ShowEmployeeDisplayName);
            writer.WriteByte((byte)EmployeeDisplayNameFontTypeface);
            writer.WriteByte((byte)EmployeeDisplayNameFontSize);
            writer.WriteBoolean(ShowModifiers);
            writer.WriteBoolean(ShowNotes);
            writer.WriteBoolean(ShowQuantities);
            writer.WriteBoolean(ShowZeroPricedModifiers);
            writer.WriteBoolean(ShowZeroTaxAmount);
            // WriteStringNull keeps null distinct in the stream, so Read can restore a null
            // TaxFreeIndicator.
            writer.WriteStringNull(TaxFreeIndicator);
            writer.WriteStringNull(TaxFreeMessage);
            writer.WriteBoolean(PrintOrderName);
            writer.WriteBoolean(ShowStoreId);
            writer.WriteByte((byte)StoreIdFontTypeface);
            writer.WriteByte((byte)StoreIdFontSize);
            writer.WriteBoolean(ShowOrderId);
            writer.WriteByte((byte)OrderIdFontTypeface);
            writer.WriteByte((byte)OrderIdFontSize);
            writer.WriteBoolean(ShowTotal);
            writer.WriteByte((byte)TotalFontTypeface);
            writer.WriteByte((byte)TotalFontSize);
            writer.WriteBoolean(ShowTender);
            writer.WriteByte((byte)TenderFontTypeface);
            writer.WriteByte((byte)TenderFontSize);
            writer.WriteBoolean(ShowOrderClosed);
            writer.WriteByte((byte)OrderClosedFontTypeface);
            writer.WriteByte((byte)OrderClosedFontSize);
            writer.WriteBoolean(ShowZeroPricedItems);
            writer.WriteByte((byte)ZeroPricedItemsFontTypeface);
            writer.WriteByte((byte)ZeroPricedItemsFontSize);
            // LimitToItemGroup ends the block of display settings and is followed by the tax-free
            // enable flags.
            writer.WriteBoolean(LimitToItemGroup);

            writer.WriteBoolean(TaxFreeIndicatorEnabled);
            writer.WriteBoolean(TaxFreeMessageEnabled);

            writer.WriteBoolean(OpenPricePlu);
            // OpenPricePluText is written immediately after its flag, matching the read order.
            writer.WriteStringNull(OpenPricePluText);

            writer.WriteBoolean(ShowQrCode);
            // Url is written right after ShowQrCode, matching the read order.
            writer.WriteStringNull(Url);

            writer.WriteBoolean(AlwaysPrint);

            // CalvavexCode is the final write; a new field placed after it must also be read after
            // CalvavexCode in binary Read.
            writer.WriteBoolean(CalvavexCode);
        }
    }
}
