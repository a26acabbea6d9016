/*
 * Holds the settings that control how a chit is printed: which sections appear, the style of items
 * and modifiers, and how many header and trailer lines are added. Each instance can be stored two
 * ways. The binary ISerialize pair reads and writes values by position with no names. The
 * IXmlSerialize pair uses named elements, each with a fallback default. Defaults are set in three
 * places: the XmlSerializeDefault attributes, the constructor, and the literal fallbacks in the
 * XML methods. Changing one default means keeping all three in step.
 */
using System;
using Syrator;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Configuration for printing a StoreChit.
    /// </summary>
    [Serializable]
    public class ChitOptions : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// The default of 1 appears in the attribute, the constructor, and both XML methods. A
        /// binary read replaces it with whatever was stored, including 0 or a negative number.
        /// </summary>
        [XmlSerializeDefault("1")]
        public int CashInOutChitCount { get; set; }

        [XmlSerializeDefault("true")]
        public bool ShowOrderName { get; set; }

        /// <summary>
        /// The constructor does not set this property, so a new instance holds the enum's zero
        /// value. An XML read with no matching element sets it to Top instead.
        /// </summary>
        [XmlSerializeDefault("ChitOrderNameLocation.Top")]
        public ChitOrderNameLocation ChitOrderNameLocation { get; set; }

        /// <summary>
        /// It is still read and written in both formats. Because the binary stream is positional,
        /// removing it from only one of the two binary methods would shift every value that
        /// follows.
        /// </summary>
        [Obsolete]
        [XmlSerializeDefault("false")]
        public bool ConsolidateLikeItems { get; set; }

        /// <summary>
        /// This string has no default. The binary methods use the StringNull read and write calls,
        /// and XML reading keeps the current value when the element is absent.
        /// </summary>
        [SerializeNull]
        public string EditedItemLabel { get; set; }

        /// <summary>
        /// The default is 0 here, but 7 for TrailerLines.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int HeaderLines { get; set; }
        
        [SerializeNull]
        public string ItemNotePrefix { get; set; }

        [XmlSerializeDefault("ChitOrderEntryPrintStyle.Normal")]
        public ChitOrderEntryPrintStyle ItemPrintStyle { get; set; }

        [XmlSerializeDefault("FontColor.Normal")]
        public FontColor ItemPrintColor { get; set; }
        
        [XmlSerializeDefault("FontTypeface.Normal")]
        public FontTypeface ItemPrintTypeface { get; set; }

        [XmlSerializeDefault("OptionsFontSize.Standard")]
        public OptionsFontSize ItemPrintSize { get; set; }

        [XmlSerializeDefault("ModifierCodePosition.BeforeModifier")]
        public ModifierCodePosition ModifierCodePosition { get; set; }

        /// <summary>
        /// This property has no XmlSerializeDefault attribute, and the constructor does not set it.
        /// The XML methods still treat ChitOrderEntryPrintStyle.Normal as its default.
        /// </summary>
        public ChitOrderEntryPrintStyle ModifierPrintStyle { get; set; }

        [XmlSerializeDefault("FontColor.Normal")]
        public FontColor ModifierPrintColor { get; set; }

        [XmlSerializeDefault("FontTypeface.Normal")]
        public FontTypeface ModifierPrintTypeface { get; set; }
        
        [XmlSerializeDefault("OptionsFontSize.Standard")]
        public OptionsFontSize ModifierPrintSize { get; set; }

        [XmlSerializeDefault("ChitTextSize.Normal")]
        public ChitTextSize OrderNameTextSize { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintBalanceDue { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintChitXOfY { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintFutureOrderPhoneNumber { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintGuestCount { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintItemPrices { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintMarketingCampaigns { get; set; }

        [XmlSerializeDefault("true")]
        public bool PrintOrderId { get; set; }

        [XmlSerializeDefault("true")]
        public bool PrintOrderNumber { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintOrderTotal { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintTotalItems { get; set; }

        /// <summary>
        /// This nullable value is carried as a nullable int in both formats. XML reading passes no
        /// fallback, so the result comes from the reader alone.
        /// </summary>
        [XmlSerializeDefault("null")]
        public int? PrintTotalItemsLimitedToItemGroup { get; set; }

        /// <summary>
        /// The constructor creates an empty collection. XML reading uses the current collection as
        /// its fallback, so a missing element leaves the existing groups in place.
        /// </summary>
        public ChitModifierGroups ModifierGroups { get; set; }

        [XmlSerializeDefault("true")]
        public bool PrintVoidChit { get; set; }

        [XmlSerializeDefault("false")]
        public bool ReprintPreviousItems { get; set; }

        [XmlSerializeDefault("true")]
        public bool ShowItems { get; set; }

        [XmlSerializeDefault("true")]
        public bool ShowModifiers { get; set; }

        [XmlSerializeDefault("ChitTextSize.Normal")]
        public ChitTextSize TextSize { get; set; }

        [XmlSerializeDefault("7")]
        public int TrailerLines { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnableCALVAVEXSurveyCode { get; set; }

        /// <summary>
        /// Exists on ChitOptions solely to be copied to the PrintJobOptions so the value is available during chit spooling
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool LimitToItemGroup { get; set; }


        [SerializeNull]
        public string PromiseTimeLabel { get; set; }

        /// <summary>
        /// Enables printing a "barcode" for the order's order display ID, which is used simply to determine an order number for a particular order.
        /// The order must have been sent to the kitchen at least once to have an order display ID.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool PrintBarcode { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChitOptions()
        {
            // These assignments copy the attribute defaults so that a new instance matches what an
            // XML read produces when no elements are present. Properties not listed here keep the
            // type default (false, 0, null or the enum's zero value).
            this.PrintOrderId = true;
            this.PrintOrderNumber = true;
            this.PrintVoidChit = true;
            this.HeaderLines = 0;
            this.TrailerLines = 7;
            this.ItemPrintColor = FontColor.Normal;
            this.ItemPrintSize = OptionsFontSize.Standard;
            this.ItemPrintTypeface = FontTypeface.Normal;
            this.ModifierPrintColor = FontColor.Normal;
            this.ModifierPrintTypeface = FontTypeface.Normal;
            this.ModifierPrintSize = OptionsFontSize.Standard;
            this.CashInOutChitCount = 1;
            this.ShowItems = true;
            this.ShowModifiers = true;
            this.ShowOrderName = true;
            // A non-null instance is needed because the XML read uses this collection as its
            // fallback, and both write paths pass it on unchanged.
            this.ModifierGroups = new ChitModifierGroups();
            this.PromiseTimeLabel = null;
        }

        #region ISerialize

        /// <summary>
        /// Values are read by position only. The sequence must match ISerialize.Write exactly, or
        /// every later property gets the wrong bytes. A new property needs a matching call at the
        /// same point in both methods.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            CashInOutChitCount = reader.ReadInt32();
            ShowOrderName = reader.ReadBoolean();
            // This is the only enum stored as a signed byte. The matching write also uses
            // WriteSByte, and the two must change together.
            ChitOrderNameLocation = (ChitOrderNameLocation)reader.ReadSByte();
            ConsolidateLikeItems = reader.ReadBoolean();
            EditedItemLabel = reader.ReadStringNull();
            HeaderLines = reader.ReadInt32();
            ItemNotePrefix = reader.ReadStringNull();
            // A byte is cast straight to the enum without checking it. A stored value that names
            // no member still becomes an enum value that has no name.
            ItemPrintStyle = (ChitOrderEntryPrintStyle)reader.ReadByte();
            ItemPrintColor = (FontColor)reader.ReadByte();
            ItemPrintTypeface = (FontTypeface)reader.ReadByte();
            ItemPrintSize = (OptionsFontSize)reader.ReadByte();
            ModifierCodePosition = (ModifierCodePosition)reader.ReadByte();
            ModifierPrintStyle = (ChitOrderEntryPrintStyle)reader.ReadByte();
            ModifierPrintColor = (FontColor)reader.ReadByte();
            ModifierPrintTypeface = (FontTypeface)reader.ReadByte();
            ModifierPrintSize = (OptionsFontSize)reader.ReadByte();
            OrderNameTextSize = (ChitTextSize)reader.ReadByte();
            PrintBalanceDue = reader.ReadBoolean();
            PrintChitXOfY = reader.ReadBoolean();
            PrintFutureOrderPhoneNumber = reader.ReadBoolean();
            PrintGuestCount = reader.ReadBoolean();
            PrintItemPrices = reader.ReadBoolean();
            PrintMarketingCampaigns = reader.ReadBoolean();
            PrintOrderId = reader.ReadBoolean();
            PrintOrderNumber = reader.ReadBoolean();
            PrintOrderTotal = reader.ReadBoolean();
            PrintVoidChit = reader.ReadBoolean();
            ReprintPreviousItems = reader.ReadBoolean();
            ShowItems = reader.ReadBoolean();
            ShowModifiers = reader.ReadBoolean();
            TextSize = (ChitTextSize)reader.ReadByte();
            TrailerLines = reader.ReadInt32();
            EnableCALVAVEXSurveyCode = reader.ReadBoolean();
            LimitToItemGroup = reader.ReadBoolean();
            PrintTotalItems = reader.ReadBoolean();
            PrintTotalItemsLimitedToItemGroup = reader.ReadInt32Null();
            // The nested object is read inline at this point in the stream. Its own size decides
            // where PromiseTimeLabel starts.
            ModifierGroups = reader.ReadObject<ChitModifierGroups>();
            PromiseTimeLabel = reader.ReadStringNull();
            PrintBarcode = reader.ReadBoolean();
        }

        /// <summary>
        /// This mirrors ISerialize.Read call for call. Changing the order or width of any call here
        /// without the same change in Read breaks every later value.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(CashInOutChitCount);
            writer.WriteBoolean(ShowOrderName);
            // A C# cast to sbyte drops the high bits. Only enum values from -128 to 127 survive a
            // write followed by a read.
            writer.WriteSByte((sbyte)ChitOrderNameLocation);
            writer.WriteBoolean(ConsolidateLikeItems);
            writer.WriteStringNull(EditedItemLabel);
            writer.WriteInt32(HeaderLines);
            writer.WriteStringNull(ItemNotePrefix);
            // A C# cast to byte drops the high bits. An enum value above 255 would come back as a
            // different number, for example 256 would become 0.
            writer.WriteByte((byte)ItemPrintStyle);
            writer.WriteByte((byte)ItemPrintColor);
            writer.WriteByte((byte)ItemPrintTypeface);
            writer.WriteByte((byte)ItemPrintSize);
            writer.WriteByte((byte)ModifierCodePosition);
            writer.WriteByte((byte)ModifierPrintStyle);
            writer.WriteByte((byte)ModifierPrintColor);
            writer.WriteByte((byte)ModifierPrintTypeface);
            writer.WriteByte((byte)ModifierPrintSize);
            writer.WriteByte((byte)OrderNameTextSize);
            writer.WriteBoolean(PrintBalanceDue);
            writer.WriteBoolean(PrintChitXOfY);
            writer.WriteBoolean(PrintFutureOrderPhoneNumber);
            writer.WriteBoolean(PrintGuestCount);
            writer.WriteBoolean(PrintItemPrices);
            writer.WriteBoolean(PrintMarketingCampaigns);
            writer.WriteBoolean(PrintOrderId);
            writer.WriteBoolean(PrintOrderNumber);
            writer.WriteBoolean(PrintOrderTotal);
            writer.WriteBoolean(PrintVoidChit);
            writer.WriteBoolean(ReprintPreviousItems);
            writer.WriteBoolean(ShowItems);
            writer.WriteBoolean(ShowModifiers);
            writer.WriteByte((byte)TextSize);
            writer.WriteInt32(TrailerLines);
            writer.WriteBoolean(EnableCALVAVEXSurveyCode);
            writer.WriteBoolean(LimitToItemGroup);
            writer.WriteBoolean(PrintTotalItems);
            // The null state is written as part of the value so that ReadInt32Null can restore
            // either null or a number.
            writer.WriteInt32Null(PrintTotalItemsLimitedToItemGroup);
            writer.WriteObject(ModifierGroups);
            writer.WriteStringNull(PromiseTimeLabel);
            writer.WriteBoolean(PrintBarcode);
        }

        #endregion

        #region IXmlSerialize

        /// <summary>
        /// Most values fall back to fixed literals when their element is missing, so a read resets
        /// them to defaults no matter what the object held before. The three label strings and
        /// ModifierGroups fall back to their current values instead.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            CashInOutChitCount = reader.ReadInt32("CashInOutChitCount", 1);
            ShowOrderName = reader.ReadBoolean("ShowOrderName", true);
            ChitOrderNameLocation = reader.ReadEnum<ChitOrderNameLocation>("ChitOrderNameLocation", ChitOrderNameLocation.Top);
            ConsolidateLikeItems = reader.ReadBoolean("ConsolidateLikeItems", false);
            // Passing the current value as the fallback means a missing element keeps whatever the
            // constructor or an earlier assignment set.
            EditedItemLabel = reader.ReadString("EditedItemLabel", EditedItemLabel);
            HeaderLines = reader.ReadInt32("HeaderLines", 0);
            ItemNotePrefix = reader.ReadString("ItemNotePrefix", ItemNotePrefix);
            ItemPrintStyle = reader.ReadEnum<ChitOrderEntryPrintStyle>("ItemPrintStyle", ChitOrderEntryPrintStyle.Normal);
            ItemPrintColor = reader.ReadEnum<FontColor>("ItemPrintColor", FontColor.Normal);
            ItemPrintTypeface = reader.ReadEnum<FontTypeface>("ItemPrintTypeface", FontTypeface.Normal);
            ItemPrintSize = reader.ReadEnum<OptionsFontSize>("ItemPrintSize", OptionsFontSize.Standard);
            ModifierCodePosition = reader.ReadEnum<ModifierCodePosition>("ModifierCodePosition", ModifierCodePosition.BeforeModifier);
            ModifierPrintStyle = reader.ReadEnum<ChitOrderEntryPrintStyle>("ModifierPrintStyle", ChitOrderEntryPrintStyle.Normal);
            ModifierPrintColor = reader.ReadEnum<FontColor>("ModifierPrintColor", FontColor.Normal);
            ModifierPrintTypeface = reader.ReadEnum<FontTypeface>("ModifierPrintTypeface", FontTypeface.Normal);
            ModifierPrintSize = reader.ReadEnum<OptionsFontSize>("ModifierPrintSize", OptionsFontSize.Standard);
            OrderNameTextSize = reader.ReadEnum<ChitTextSize>("OrderNameTextSize", ChitTextSize.Normal);
            PrintBalanceDue = reader.ReadBoolean("PrintBalanceDue", false);
            PrintChitXOfY = reader.ReadBoolean("PrintChitXOfY", false);
            PrintFutureOrderPhoneNumber = reader.ReadBoolean("PrintFutureOrderPhoneNumber", false);
            PrintGuestCount = reader.ReadBoolean("PrintGuestCount", false);
            PrintItemPrices = reader.ReadBoolean("PrintItemPrices", false);
            PrintMarketingCampaigns = reader.ReadBoolean("PrintMarketingCampaigns", false);
            PrintOrderId = reader.ReadBoolean("PrintOrderId", true);
            PrintOrderNumber = reader.ReadBoolean("PrintOrderNumber", true);
            PrintOrderTotal = reader.ReadBoolean("PrintOrderTotal", false);
            PrintVoidChit = reader.ReadBoolean("PrintVoidChit", true);
            ReprintPreviousItems = reader.ReadBoolean("ReprintPreviousItems", false);
            ShowItems = reader.ReadBoolean("ShowItems", true);
            ShowModifiers = reader.ReadBoolean("ShowModifiers", true);
            TextSize = reader.ReadEnum<ChitTextSize>("TextSize", ChitTextSize.Normal);
            TrailerLines = reader.ReadInt32("TrailerLines", 7);
            EnableCALVAVEXSurveyCode = reader.ReadBoolean("EnableCALVAVEXSurveyCode", false);
            LimitToItemGroup = reader.ReadBoolean("LimitToItemGroup", false);
            PrintTotalItems = reader.ReadBoolean("PrintTotalItems", false);
            PrintTotalItemsLimitedToItemGroup = reader.ReadInt32Null("PrintTotalItemsLimitedToItemGroup");
            // The list is read from a ModifierGroups element containing ModifierGroup children.
            // This must use the same two names as WriteObjectList in IXmlSerialize.Write.
            ModifierGroups = reader.ReadObjectList<ChitModifierGroups, ChitModifierGroup>("ModifierGroups", "ModifierGroup", ModifierGroups);
            PromiseTimeLabel =  reader.ReadString("PromiseTimeLabel", PromiseTimeLabel); 
            PrintBarcode = reader.ReadBoolean("PrintBarcode", false);
        }

        /// <summary>
        /// Each scalar call passes the same default that IXmlSerialize.Read uses as its fallback.
        /// Keep the pairs equal when a default changes.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("CashInOutChitCount", CashInOutChitCount, 1);
            writer.WriteBoolean("ShowOrderName", ShowOrderName, true);
            writer.WriteEnum<ChitOrderNameLocation>("ChitOrderNameLocation", ChitOrderNameLocation, ChitOrderNameLocation.Top);
            writer.WriteBoolean("ConsolidateLikeItems", ConsolidateLikeItems, false);
            writer.WriteString("EditedItemLabel", EditedItemLabel);
            writer.WriteInt32("HeaderLines", HeaderLines, 0);
            writer.WriteString("ItemNotePrefix", ItemNotePrefix);
            writer.WriteEnum<ChitOrderEntryPrintStyle>("ItemPrintStyle", ItemPrintStyle, ChitOrderEntryPrintStyle.Normal);
            writer.WriteEnum<FontColor>("ItemPrintColor", ItemPrintColor, FontColor.Normal);
            writer.WriteEnum<FontTypeface>("ItemPrintTypeface", ItemPrintTypeface, FontTypeface.Normal);
            writer.WriteEnum<OptionsFontSize>("ItemPrintSize", ItemPrintSize, OptionsFontSize.Standard);
            writer.WriteEnum<ModifierCodePosition>("ModifierCodePosition", ModifierCodePosition, ModifierCodePosition.BeforeModifier);
            writer.WriteEnum<ChitOrderEntryPrintStyle>("ModifierPrintStyle", ModifierPrintStyle, ChitOrderEntryPrintStyle.Normal);
            writer.WriteEnum<FontColor>("ModifierPrintColor", ModifierPrintColor, FontColor.Normal);
            writer.WriteEnum<FontTypeface>("ModifierPrintTypeface", ModifierPrintTypeface, FontTypeface.Normal);
            writer.WriteEnum<OptionsFontSize>("ModifierPrintSize", ModifierPrintSize, OptionsFontSize.Standard);
            writer.WriteEnum<ChitTextSize>("OrderNameTextSize", OrderNameTextSize, ChitTextSize.Normal);
            writer.WriteBoolean("PrintBalanceDue", PrintBalanceDue, false);
            writer.WriteBoolean("PrintChitXOfY", PrintChitXOfY, false);
            writer.WriteBoolean("PrintFutureOrderPhoneNumber", PrintFutureOrderPhoneNumber, false);
            writer.WriteBoolean("PrintGuestCount", PrintGuestCount, false);
            writer.WriteBoolean("PrintItemPrices", PrintItemPrices, false);
            writer.WriteBoolean("PrintMarketingCampaigns", PrintMarketingCampaigns, false);
            writer.WriteBoolean("PrintOrderId", PrintOrderId, true);
            writer.WriteBoolean("PrintOrderNumber", PrintOrderNumber, true);
            writer.WriteBoolean("PrintOrderTotal", PrintOrderTotal, false);
            writer.WriteBoolean("PrintVoidChit", PrintVoidChit, true);
            writer.WriteBoolean("ReprintPreviousItems", ReprintPreviousItems, false);
            writer.WriteBoolean("ShowItems", ShowItems, true);
            writer.WriteBoolean("ShowModifiers", ShowModifiers, true);
            writer.WriteEnum<ChitTextSize>("TextSize", TextSize, ChitTextSize.Normal);
            writer.WriteInt32("TrailerLines", TrailerLines, 7);
            writer.WriteBoolean("EnableCALVAVEXSurveyCode", EnableCALVAVEXSurveyCode, false);
            writer.WriteBoolean("LimitToItemGroup", LimitToItemGroup, false);
            writer.WriteBoolean("PrintTotalItems", PrintTotalItems, false);
            writer.WriteInt32Null("PrintTotalItemsLimitedToItemGroup", PrintTotalItemsLimitedToItemGroup);
            // Writes the groups under the same container and item names that the read expects.
            // Renaming one side makes the other side miss the list.
            writer.WriteObjectList("ModifierGroups", "ModifierGroup", ModifierGroups);
            writer.WriteString("PromiseTimeLabel", PromiseTimeLabel);
            writer.WriteBoolean("PrintBarcode", PrintBarcode, false);
        }

        #endregion
    }
}
