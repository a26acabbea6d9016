/*
 * Holds the settings of a kitchen display terminal and converts them to and from two stored forms:
 * a positional binary stream through IReader/IWriter, and named XML elements through
 * IXmlReader/IXmlWriter. Each of the four overrides hands the reader or writer to the Terminal
 * base first, so the base fields always come before this class's fields. Nothing in the binary
 * stream names a field, so Read(IReader) must consume values in exactly the order and with exactly
 * the types that Write(IWriter) emits. The XML pair finds each field by element name, and most
 * reads pass the current property value as the fallback, so an absent element keeps whatever the
 * constructor set.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Pos;

namespace Pos.Clients
{
    [Serializable]
    public class KitchenTerminal : Terminal
    {
        /// <summary>
        /// Assigned by the constructor so a new terminal starts with a divider color of 255 in all
        /// four channels. XML Read passes the current value as the fallback for
        /// SplitViewDividerColor, so this color survives when that element is absent.
        /// </summary>
        private static readonly ColorInfo DefaultSplitViewDividerColor = new ColorInfo(255, 255, 255, 255);

        /// <summary>
        /// Obsolete members are still read and written in both formats. Dropping one from only
        /// Read(IReader) or only Write(IWriter) would shift every later binary field.
        /// </summary>
        [Obsolete]
        [SerializeNull]
        public ColorInfo BumpNumberColor { get; set; }

        [Obsolete]
        [SerializeNull]
        public FontInfo BumpNumberFont { get; set; }

        [Obsolete]
        public double BumpNumberOpacity { get; set; }

        [Obsolete]
        [SerializeNull]
        public byte? ColumnCount { get; set; }

        [Obsolete]
        [SerializeNull]
        public FontInfo DestinationFont { get; set; }

        [Obsolete]
        [SerializeNull]
        public KitchenDisplayMode? DisplayMode { get; set; }

        [Obsolete]
        public ColorInfo EditedItemsColor { get; set; }

        [Obsolete]
        public ColorInfo EditingItemsColor { get; set; }

        /// <summary>
        /// One of the few non-nullable, non-obsolete display settings. The binary form stores it as
        /// a single byte, so its enum values must fit in 0..255 to round-trip.
        /// </summary>
        public KitchenInputType InputType { get; set; }

        [Obsolete]
        [SerializeNull]
        public KitchenItemNameDisplayMode? ItemNameDisplayMode { get; set; }

        [Obsolete]
        [SerializeNull]
        public int? KeypadId { get; set; }

        /// <summary>
        /// Zero is the default in both XML directions. Write passes 0 as its default, and Read
        /// falls back to a fixed 0 rather than to the current value.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int KitchenKeyIngredientSummaryId { get; set; }

        [Obsolete]
        [SerializeNull]
        public bool? MustFireItems { get; set; }

        [Obsolete]
        [SerializeNull]
        public ColorInfo OrderCardBackgroundColor { get; set; }

        [Obsolete]
        [SerializeNull]
        public ColorInfo OrderCardBorderColor { get; set; }

        [Obsolete]
        [SerializeNull]
        public ColorInfo OrderCardRecalledBorderColor { get; set; }

        [Obsolete]
        [SerializeNull]
        public FontInfo OrderItemFont { get; set; }

        /// <summary>
        /// Stored as a plain Int32 in the binary form, so it always occupies four bytes there, even
        /// when unset (0).
        /// </summary>
        public int PrimaryKitchenViewId { get; set; }

        [XmlSerializeDefault(null)]
        public int? PrimaryKeypadId { get; set; }

        [Obsolete]
        [SerializeNull]
        public int? QueueId { get; set; }

        /// <summary>
        /// The constructor sets a 0 by 0 size. The binary pair uses the non-null
        /// ReadObject/WriteObject forms for it, unlike the ...Null forms used for the optional
        /// colors and fonts.
        /// </summary>
        public SizeInfo Resolution { get; set; }

        [Obsolete]
        [SerializeNull]
        public byte? RowCount { get; set; }

        [XmlSerializeDefault(null)]
        public int? SecondaryKitchenViewId { get; set; }

        [XmlSerializeDefault(null)]
        public int? SecondaryKeypadId { get; set; }

        [Obsolete]
        [SerializeNull]
        public bool? ShowAvgTicketTimeForCurrentDayPart { get; set; }

        [Obsolete]
        [SerializeNull]
        public bool? ShowDestinationInHeader { get; set; }

        [Obsolete]
        [SerializeNull]
        public bool? ShowEmployeeNameOnOrder { get; set; }

        [Obsolete]
        [SerializeNull]
        public bool? ShowOrderTotal { get; set; }

        [Obsolete]
        [SerializeNull]
        public bool? ShowSeatInformation { get; set; }

        [Obsolete]
        [SerializeNull]
        public bool? SkipLineBetweenItems { get; set; }

        /// <summary>
        /// Stored as one byte in the binary form. XML Read falls back to None when the element is
        /// missing, which matches the default XML Write passes.
        /// </summary>
        [XmlSerializeDefault("SplitViewOrientationType.None")]
        public SplitViewOrientationType SplitViewOrientation { get; set; }

        [Obsolete]
        [SerializeNull]
        public ColorInfo ModifierItemColor { get; set; }

        [Obsolete]
        [SerializeNull]
        public ColorInfo SentItemColor { get; set; }

        /// <summary>
        /// Not marked SerializeNull. The binary pair reads and writes it with the non-null object
        /// calls, which is why the constructor gives it a starting value.
        /// </summary>
        public ColorInfo SplitViewDividerColor { get; set; }

        [Obsolete]
        [SerializeNull]
        public ColorInfo HeldItemColor { get; set; }

        [Obsolete]
        [SerializeNull]
        public ColorInfo VoidedItemColor { get; set; }

        [Obsolete]
        [SerializeNull]
        public ColorInfo UnsentItemColor { get; set; }

        /// <summary>
        /// Passes TerminalType.Kitchen to the base. It sets the two properties that the binary
        /// format stores as non-null objects: Resolution and SplitViewDividerColor.
        /// </summary>
        public KitchenTerminal()
            : base(TerminalType.Kitchen)
        {
            SplitViewDividerColor = DefaultSplitViewDividerColor;
            Resolution = new SizeInfo(0, 0);
        }

        /// <summary>
        /// Restores the binary form after the base fields. Each call must line up with the matching
        /// call in Write(IWriter), type for type. For example, swapping KeypadId (nullable Int32)
        /// with KitchenKeyIngredientSummaryId (Int32) would misread every field after them.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderCardBackgroundColor = reader.ReadObjectNull<ColorInfo>();
            OrderCardBorderColor = reader.ReadObjectNull<ColorInfo>();
            OrderCardRecalledBorderColor = reader.ReadObjectNull<ColorInfo>();
            BumpNumberColor = reader.ReadObjectNull<ColorInfo>();
            BumpNumberFont = reader.ReadObjectNull<FontInfo>();
            BumpNumberOpacity = reader.ReadDouble();
            ColumnCount = reader.ReadByteNull();
            DestinationFont = reader.ReadObjectNull<FontInfo>();
            // DisplayMode comes back as a nullable byte. Null becomes an empty
            // KitchenDisplayMode?, and any other byte is cast directly to the enum, so a stored 2
            // yields (KitchenDisplayMode)2.
            byte? storedByte = reader.ReadByteNull();
            DisplayMode = storedByte == null ? new KitchenDisplayMode?() : new KitchenDisplayMode?((KitchenDisplayMode)storedByte.GetValueOrDefault());
            // A plain byte with no null marker, matching the WriteByte call for InputType in
            // Write(IWriter).
            InputType = (KitchenInputType)reader.ReadByte();
            // Reuses storedByte for the second nullable enum. The first value has already been assigned,
            // so overwriting storedByte is harmless.
            storedByte = reader.ReadByteNull();
            // Same null-or-cast mapping as DisplayMode, applied to ItemNameDisplayMode.
            ItemNameDisplayMode = storedByte == null ? new KitchenItemNameDisplayMode?() : new KitchenItemNameDisplayMode?((KitchenItemNameDisplayMode)storedByte.GetValueOrDefault());
            KeypadId = reader.ReadInt32Null();
            KitchenKeyIngredientSummaryId = reader.ReadInt32();
            MustFireItems = reader.ReadBooleanNull();
            OrderItemFont = reader.ReadObjectNull<FontInfo>();
            PrimaryKitchenViewId = reader.ReadInt32();
            PrimaryKeypadId = reader.ReadInt32Null();
            QueueId = reader.ReadInt32Null();
            // Non-null object read, paired with writer.WriteObject(Resolution). Using
            // ReadObjectNull here would expect a marker that Write does not emit.
            Resolution = reader.ReadObject<SizeInfo>();
            RowCount = reader.ReadByteNull();
            SecondaryKitchenViewId = reader.ReadInt32Null();
            SecondaryKeypadId = reader.ReadInt32Null();
            ShowAvgTicketTimeForCurrentDayPart = reader.ReadBooleanNull();
            ShowDestinationInHeader = reader.ReadBooleanNull();
            ShowEmployeeNameOnOrder = reader.ReadBooleanNull();
            ShowOrderTotal = reader.ReadBooleanNull();
            ShowSeatInformation = reader.ReadBooleanNull();
            SkipLineBetweenItems = reader.ReadBooleanNull();
            // Enum stored as a single byte; the cast back does not check that the value names a
            // member.
            SplitViewOrientation = (SplitViewOrientationType)reader.ReadByte();
            // Non-null object read, like Resolution. This replaces the constructor's default
            // divider color.
            SplitViewDividerColor = reader.ReadObject<ColorInfo>();
            ModifierItemColor = reader.ReadObjectNull<ColorInfo>();
            SentItemColor = reader.ReadObjectNull<ColorInfo>();
            HeldItemColor = reader.ReadObjectNull<ColorInfo>();
            VoidedItemColor = reader.ReadObjectNull<ColorInfo>();
            UnsentItemColor = reader.ReadObjectNull<ColorInfo>();
        }

        /// <summary>
        /// Emits the binary form in the exact sequence Read(IReader) consumes. Any field added or
        /// removed must change at the same position in both methods, or older and newer streams
        /// stop lining up.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(OrderCardBackgroundColor);
            writer.WriteObjectNull(OrderCardBorderColor);
            writer.WriteObjectNull(OrderCardRecalledBorderColor);
            writer.WriteObjectNull(BumpNumberColor);
            writer.WriteObjectNull(BumpNumberFont);
            writer.WriteDouble(BumpNumberOpacity);
            writer.WriteByteNull(ColumnCount);
            writer.WriteObjectNull(DestinationFont);
            // The nullable enum is turned into a nullable byte so a missing value is written as a
            // null byte. Read(IReader) reverses this step.
            KitchenDisplayMode? displayMode = DisplayMode;
            byte? displayModeByte;
            // HasValue false gives an empty byte?. Otherwise the enum is narrowed with a byte
            // cast.
            displayModeByte = displayMode.HasValue ? new byte?((byte)displayMode.GetValueOrDefault()) : new byte?();
            writer.WriteByteNull(displayModeByte);
            writer.WriteByte((byte)InputType);
            // Same conversion as DisplayMode, so ItemNameDisplayMode takes one nullable byte in
            // the stream.
            KitchenItemNameDisplayMode? itemNameDisplayMode = ItemNameDisplayMode;
            byte? itemNameDisplayModeByte;
            itemNameDisplayModeByte = itemNameDisplayMode.HasValue ? new byte?((byte)itemNameDisplayMode.GetValueOrDefault()) : new byte?();
            writer.WriteByteNull(itemNameDisplayModeByte);
            writer.WriteInt32Null(KeypadId);
            writer.WriteInt32(KitchenKeyIngredientSummaryId);
            writer.WriteBooleanNull(MustFireItems);
            writer.WriteObjectNull(OrderItemFont);
            writer.WriteInt32(PrimaryKitchenViewId);
            writer.WriteInt32Null(PrimaryKeypadId);
            writer.WriteInt32Null(QueueId);
            // Non-null write, paired with ReadObject<SizeInfo> in Read(IReader).
            writer.WriteObject(Resolution);
            writer.WriteByteNull(RowCount);
            writer.WriteInt32Null(SecondaryKitchenViewId);
            writer.WriteInt32Null(SecondaryKeypadId);
            writer.WriteBooleanNull(ShowAvgTicketTimeForCurrentDayPart);
            writer.WriteBooleanNull(ShowDestinationInHeader);
            writer.WriteBooleanNull(ShowEmployeeNameOnOrder);
            writer.WriteBooleanNull(ShowOrderTotal);
            writer.WriteBooleanNull(ShowSeatInformation);
            writer.WriteBooleanNull(SkipLineBetweenItems);
            writer.WriteByte((byte)SplitViewOrientation);
            writer.WriteObject(SplitViewDividerColor);
            writer.WriteObjectNull(ModifierItemColor);
            writer.WriteObjectNull(SentItemColor);
            writer.WriteObjectNull(HeldItemColor);
            writer.WriteObjectNull(VoidedItemColor);
            writer.WriteObjectNull(UnsentItemColor);
        }

        /// <summary>
        /// Reads each field by element name after the base fields. Most calls pass the property's
        /// current value as the fallback. A few pass a fixed value instead, which resets the
        /// property when its element is absent: null for OrderCardBackgroundColor, DisplayMode and
        /// ItemNameDisplayMode, 0 for KitchenKeyIngredientSummaryId, and None for
        /// SplitViewOrientation.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            OrderCardBackgroundColor = reader.ReadObject<ColorInfo>("OrderCardBackgroundColor", null);
            OrderCardBorderColor = reader.ReadObject<ColorInfo>("OrderCardBorderColor", OrderCardBorderColor);
            OrderCardRecalledBorderColor = reader.ReadObject<ColorInfo>("OrderCardRecalledBorderColor", OrderCardRecalledBorderColor);
            BumpNumberColor = reader.ReadObject<ColorInfo>("BumpNumberColor", BumpNumberColor);
            BumpNumberFont = reader.ReadObject<FontInfo>("BumpNumberFont", BumpNumberFont);
            BumpNumberOpacity = reader.ReadDouble("BumpNumberOpacity", BumpNumberOpacity);
            ColumnCount = reader.ReadByteNull("ColumnCount", ColumnCount);
            DestinationFont = reader.ReadObject<FontInfo>("DestinationFont", DestinationFont);
            // A missing element (what Write gives for null) reads back as null.
            DisplayMode = reader.ReadEnumNull<KitchenDisplayMode>("DisplayMode", null);
            // The fallback is the current InputType, which on a fresh instance is the enum's zero
            // value.
            InputType = reader.ReadEnum("InputType", InputType);
            ItemNameDisplayMode = reader.ReadEnumNull<KitchenItemNameDisplayMode>("ItemNameDisplayMode", null);
            KeypadId = reader.ReadInt32Null("KeypadId", KeypadId);
            KitchenKeyIngredientSummaryId = reader.ReadInt32("KitchenKeyIngredientSummaryId", 0);
            MustFireItems = reader.ReadBooleanNull("MustFireItems", MustFireItems);
            OrderItemFont = reader.ReadObject<FontInfo>("OrderItemFont", OrderItemFont);
            PrimaryKitchenViewId = reader.ReadInt32("PrimaryKitchenViewId", PrimaryKitchenViewId);
            PrimaryKeypadId = reader.ReadInt32Null("PrimaryKeypadId", PrimaryKeypadId);
            QueueId = reader.ReadInt32Null("QueueId", QueueId);
            // The fallback is the 0 by 0 size from the constructor when the element is absent.
            Resolution = reader.ReadObject("Resolution", Resolution);
            RowCount = reader.ReadByteNull("RowCount", RowCount);
            SecondaryKitchenViewId = reader.ReadInt32Null("SecondaryKitchenViewId", SecondaryKitchenViewId);
            SecondaryKeypadId = reader.ReadInt32Null("SecondaryKeypadId", SecondaryKeypadId);
            ShowAvgTicketTimeForCurrentDayPart = reader.ReadBooleanNull("ShowAvgTicketTimeForCurrentDayPart", ShowAvgTicketTimeForCurrentDayPart);
            ShowDestinationInHeader = reader.ReadBooleanNull("ShowDestinationInHeader", ShowDestinationInHeader);
            ShowEmployeeNameOnOrder = reader.ReadBooleanNull("ShowEmployeeNameOnOrder", ShowEmployeeNameOnOrder);
            ShowOrderTotal = reader.ReadBooleanNull("ShowOrderTotal", ShowOrderTotal);
            ShowSeatInformation = reader.ReadBooleanNull("ShowSeatInformation", ShowSeatInformation);
            SkipLineBetweenItems = reader.ReadBooleanNull("SkipLineBetweenItems", SkipLineBetweenItems);
            SplitViewOrientation = reader.ReadEnum("SplitViewOrientation", SplitViewOrientationType.None);
            // Keeps DefaultSplitViewDividerColor, assigned by the constructor, when no
            // SplitViewDividerColor element is present.
            SplitViewDividerColor = reader.ReadObject("SplitViewDividerColor", SplitViewDividerColor);
            ModifierItemColor = reader.ReadObject<ColorInfo>("ModifierItemColor", ModifierItemColor);
            SentItemColor = reader.ReadObject<ColorInfo>("SentItemColor", SentItemColor);
            HeldItemColor = reader.ReadObject<ColorInfo>("HeldItemColor", HeldItemColor);
            VoidedItemColor = reader.ReadObject<ColorInfo>("VoidedItemColor", VoidedItemColor);
            UnsentItemColor = reader.ReadObject<ColorInfo>("UnsentItemColor", UnsentItemColor);
        }

        /// <summary>
        /// Writes each field under an element named after its property. These names are the keys
        /// Read(IXmlReader) looks up, so changing a name on only one side loses that field on the
        /// next load.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject("OrderCardBackgroundColor", OrderCardBackgroundColor);
            writer.WriteObject("OrderCardBorderColor", OrderCardBorderColor);
            writer.WriteObject("OrderCardRecalledBorderColor", OrderCardRecalledBorderColor);
            writer.WriteObject("BumpNumberColor", BumpNumberColor);
            writer.WriteObject("BumpNumberFont", BumpNumberFont);
            writer.WriteDouble("BumpNumberOpacity", BumpNumberOpacity);
            writer.WriteByteNull("ColumnCount", ColumnCount);
            writer.WriteObject("DestinationFont", DestinationFont);
            writer.WriteEnumNull("DisplayMode", DisplayMode);
            writer.WriteEnum("InputType", InputType);
            writer.WriteEnumNull("ItemNameDisplayMode", ItemNameDisplayMode);
            writer.WriteInt32Null("KeypadId", KeypadId);
            // Passes 0 as the default, the same fixed value Read(IXmlReader) falls back to for
            // this element.
            writer.WriteInt32("KitchenKeyIngredientSummaryId", KitchenKeyIngredientSummaryId, 0);
            writer.WriteBooleanNull("MustFireItems", MustFireItems);
            writer.WriteObject("OrderItemFont", OrderItemFont);
            writer.WriteInt32Null("PrimaryKitchenViewId", PrimaryKitchenViewId);
            writer.WriteInt32Null("PrimaryKeypadId", PrimaryKeypadId);
            writer.WriteInt32Null("QueueId", QueueId);
            writer.WriteObject("Resolution", Resolution);
            writer.WriteByteNull("RowCount", RowCount);
            writer.WriteInt32Null("SecondaryKitchenViewId", SecondaryKitchenViewId);
            writer.WriteInt32Null("SecondaryKeypadId", SecondaryKeypadId);
            writer.WriteBooleanNull("ShowAvgTicketTimeForCurrentDayPart", ShowAvgTicketTimeForCurrentDayPart);
            writer.WriteBooleanNull("ShowDestinationInHeader", ShowDestinationInHeader);
            writer.WriteBooleanNull("ShowEmployeeNameOnOrder", ShowEmployeeNameOnOrder);
            writer.WriteBooleanNull("ShowOrderTotal", ShowOrderTotal);
            writer.WriteBooleanNull("ShowSeatInformation", ShowSeatInformation);
            writer.WriteBooleanNull("SkipLineBetweenItems", SkipLineBetweenItems);
            // Passes None as the default, the same value Read(IXmlReader) uses when
            // SplitViewOrientation is absent.
            writer.WriteEnum("SplitViewOrientation", SplitViewOrientation, SplitViewOrientationType.None);
            writer.WriteObject("SplitViewDividerColor", SplitViewDividerColor);
            writer.WriteObject("ModifierItemColor", ModifierItemColor);
            writer.WriteObject("SentItemColor", SentItemColor);
            writer.WriteObject("HeldItemColor", HeldItemColor);
            writer.WriteObject("VoidedItemColor", VoidedItemColor);
            writer.WriteObject("UnsentItemColor", UnsentItemColor);
        }
    }
}
