/*
 * Holds the display settings for one kitchen screen view (colours, fonts, grid size and which
 * order details appear) and moves them through two formats: a positional binary stream through
 * Read/Write with IReader/IWriter, and named XML elements through Read/Write with
 * IXmlReader/IXmlWriter. The constructor fills in the fonts and the two card colours first. XML
 * reading hands most properties' current values to the reader alongside their element names, so on
 * a fresh object it passes the constructor's values. The binary pair names nothing, so the field
 * order in Read and Write must match exactly.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class KitchenView : SettingsObjectBase
	{
		/// <summary>
		/// Shared defaults used by the constructor, by XML reading of the background colour and by
		/// XML writing. The XmlSerializeDefault attributes below refer to these fields by their
		/// identifiers.
		/// </summary>
		private static readonly ColorInfo DefaultOrderCardBackgroundColor = new ColorInfo(0, 0, 0);
		private static readonly ColorInfo DefaultOrderCardRecalledBorderColor = new ColorInfo(255, 102, 102, 102);

		public ColorInfo BumpNumberColor { get; set; }
		public FontInfo BumpNumberFont { get; set; }
		public double BumpNumberOpacity { get; set; }
		public byte ColumnCount { get; set; }
		public FontInfo DestinationFont { get; set; }
		
		/// <summary>
		/// Each XmlSerializeDefault attribute repeats the default passed to the XML reader and
		/// writer for the same property, so change both together to keep them in step.
		/// </summary>
		[XmlSerializeDefault("KitchenDisplayMode.Order")]
		public KitchenDisplayMode DisplayMode { get; set; }

		/// <summary>
		/// The binary methods use ReadObjectNull/WriteObjectNull for this colour and for
		/// EditingItemsColor, unlike the other colours, so these two may be null.
		/// </summary>
		[XmlSerializeDefault("null")]
		public ColorInfo EditedItemsColor { get; set; }

		[XmlSerializeDefault("null")]
		public ColorInfo EditingItemsColor { get; set; }

		[XmlSerializeDefault("KitchenItemNameDisplayMode.AlternateKitchenName")]
		public KitchenItemNameDisplayMode ItemNameDisplayMode { get; set; }

		[XmlSerializeDefault("false")]
		public bool MustFireItems { get; set; }

		[XmlSerializeDefault("DefaultOrderCardBackgroundColor")]
		public ColorInfo OrderCardBackgroundColor { get; set; }

		/// <summary>
		/// Has neither a constructor value nor an XmlSerializeDefault attribute, so a fresh view
		/// leaves it at its type default until a reader or caller sets it.
		/// </summary>
		public ColorInfo OrderCardBorderColor { get; set; }

		[XmlSerializeDefault("DefaultOrderCardRecalledBorderColor")]
		public ColorInfo OrderCardRecalledBorderColor { get; set; }

		public FontInfo OrderItemFont { get; set; }
		public int QueueId { get; set; }
		public byte RowCount { get; set; }

		[XmlSerializeDefault("false")]
		public bool ShowAvgTicketTimeForCurrentDayPart { get; set; }

		[XmlSerializeDefault("false")]
		public bool ShowDestinationInHeader { get; set; }

		[XmlSerializeDefault("false")]
		public bool ShowEmployeeNameOnOrder { get; set; }

		[XmlSerializeDefault("false")]
		public bool ShowOrderTotal { get; set; }

		[XmlSerializeDefault("false")]
		public bool ShowSeatInformation { get; set; }

		[XmlSerializeDefault("false")]
		public bool SkipLineBetweenItems { get; set; }
		
		/// <summary>
		/// Still read and written at a fixed slot in both binary methods, so removing it would
		/// shift every field that follows it in the binary layout.
		/// </summary>
		[Obsolete]
		public bool ShowUnsentOrders { get; set; }

		[Obsolete]
		public bool CanBumpUnsentOrders { get; set; }

		[XmlSerializeDefault("false")]
		public bool ConsolidateLikeItems { get; set; }

		public ColorInfo ModifierItemColor { get; set; }

		public ColorInfo SentItemColor { get; set; }

		/// <summary>
		/// Paired with WriteStringNull/ReadStringNull in the binary methods.
		/// </summary>
		[SerializeNull]
		public string SubsequentSendTextIndication { get; set; }

		public ColorInfo HeldItemColor { get; set; }

		public ColorInfo VoidedItemColor { get; set; }
		public ColorInfo UnsentItemColor { get; set; }

		/// <summary>
		/// Gives the three fonts fresh instances and the two card colours their shared defaults.
		/// Every other property keeps its type default: 0, false, null or the enum's zero value.
		/// </summary>
		public KitchenView()
		{
			BumpNumberFont = new FontInfo();
			DestinationFont = new FontInfo();
			OrderCardBackgroundColor = DefaultOrderCardBackgroundColor;
			OrderCardRecalledBorderColor = DefaultOrderCardRecalledBorderColor;
			OrderItemFont = new FontInfo();
		}

		/// <summary>
		/// Rebuilds every property from the binary stream after the base fields, in a fixed
		/// sequence that must match Write field for field, since nothing in the stream names a
		/// value. A new property must go at the same position in both methods.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			OrderCardBackgroundColor = reader.ReadObject<ColorInfo>();
			OrderCardBorderColor = reader.ReadObject<ColorInfo>();
			OrderCardRecalledBorderColor = reader.ReadObject<ColorInfo>();
			BumpNumberColor = reader.ReadObject<ColorInfo>();
			BumpNumberFont = reader.ReadObject<FontInfo>();
			BumpNumberOpacity = reader.ReadDouble();
			ColumnCount = reader.ReadByte();
			DestinationFont = reader.ReadObject<FontInfo>();
			// The enum is stored as one byte, and here that byte is reinterpreted as sbyte before
			// the cast. Stored values 128–255 therefore become negative enum values; for example,
			// 255 reads back as -1.
			DisplayMode = (KitchenDisplayMode)(sbyte)reader.ReadByte();
			EditedItemsColor = reader.ReadObjectNull<ColorInfo>();
			EditingItemsColor = reader.ReadObjectNull<ColorInfo>();
			ItemNameDisplayMode = (KitchenItemNameDisplayMode)(sbyte)reader.ReadByte();
			MustFireItems = reader.ReadBoolean();
			OrderItemFont = reader.ReadObject<FontInfo>();
			QueueId = reader.ReadInt32();
			RowCount = reader.ReadByte();
			ShowAvgTicketTimeForCurrentDayPart = reader.ReadBoolean();
			ShowDestinationInHeader = reader.ReadBoolean();
			ShowEmployeeNameOnOrder = reader.ReadBoolean();
			ShowOrderTotal = reader.ReadBoolean();
			ShowSeatInformation = reader.ReadBoolean();
			SkipLineBetweenItems = reader.ReadBoolean();
			ShowUnsentOrders = reader.ReadBoolean();
			CanBumpUnsentOrders = reader.ReadBoolean();
			ConsolidateLikeItems = reader.ReadBoolean();
			ModifierItemColor = reader.ReadObject<ColorInfo>();
			SentItemColor = reader.ReadObject<ColorInfo>();
			SubsequentSendTextIndication = reader.ReadStringNull();
			HeldItemColor = reader.ReadObject<ColorInfo>();
			VoidedItemColor = reader.ReadObject<ColorInfo>();
			UnsentItemColor = reader.ReadObject<ColorInfo>();
		}

		/// <summary>
		/// Writes the same sequence that Read consumes. Enums are cast to byte, so only the low
		/// eight bits of each value are stored.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(OrderCardBackgroundColor);
			writer.WriteObject(OrderCardBorderColor);
			writer.WriteObject(OrderCardRecalledBorderColor);
			writer.WriteObject(BumpNumberColor);
			writer.WriteObject(BumpNumberFont);
			writer.WriteDouble(BumpNumberOpacity);
			writer.WriteByte(ColumnCount);
			writer.WriteObject(DestinationFont);
			writer.WriteByte((byte)DisplayMode);
			writer.WriteObjectNull(EditedItemsColor);
			writer.WriteObjectNull(EditingItemsColor);
			writer.WriteByte((byte)ItemNameDisplayMode);
			writer.WriteBoolean(MustFireItems);
			writer.WriteObject(OrderItemFont);
			writer.WriteInt32(QueueId);
			writer.WriteByte(RowCount);
			writer.WriteBoolean(ShowAvgTicketTimeForCurrentDayPart);
			writer.WriteBoolean(ShowDestinationInHeader);
			writer.WriteBoolean(ShowEmployeeNameOnOrder);
			writer.WriteBoolean(ShowOrderTotal);
			writer.WriteBoolean(ShowSeatInformation);
			writer.WriteBoolean(SkipLineBetweenItems);
			writer.WriteBoolean(ShowUnsentOrders);
			writer.WriteBoolean(CanBumpUnsentOrders);
			writer.WriteBoolean(ConsolidateLikeItems);
			writer.WriteObject(ModifierItemColor);
			writer.WriteObject(SentItemColor);
			writer.WriteStringNull(SubsequentSendTextIndication);
			writer.WriteObject(HeldItemColor);
			writer.WriteObject(VoidedItemColor);
			writer.WriteObject(UnsentItemColor);
		}

		/// <summary>
		/// Reads each property by element name. Most calls pass the property's current value as the
		/// second argument, which on a fresh object is the constructor's value. The background
		/// colour gets DefaultOrderCardBackgroundColor instead, and enums and booleans get the same
		/// literals as their XmlSerializeDefault attributes.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			OrderCardBackgroundColor = reader.ReadObject<ColorInfo>("OrderCardBackgroundColor", DefaultOrderCardBackgroundColor);
			OrderCardBorderColor = reader.ReadObject("OrderCardBorderColor", OrderCardBorderColor);
			OrderCardRecalledBorderColor = reader.ReadObject("OrderCardRecalledBorderColor",OrderCardRecalledBorderColor);
			BumpNumberColor = reader.ReadObject("BumpNumberColor", BumpNumberColor);
			BumpNumberFont = reader.ReadObject("BumpNumberFont", BumpNumberFont);
			BumpNumberOpacity = reader.ReadDouble("BumpNumberOpacity", BumpNumberOpacity);
			ColumnCount = reader.ReadByte("ColumnCount", ColumnCount);
			DestinationFont = reader.ReadObject("DestinationFont", DestinationFont);
			DisplayMode = reader.ReadEnum("DisplayMode", KitchenDisplayMode.Order);
			EditedItemsColor = reader.ReadObject("EditedItemsColor", EditedItemsColor);
			EditingItemsColor = reader.ReadObject("EditingItemsColor", EditingItemsColor);
			ItemNameDisplayMode = reader.ReadEnum("ItemNameDisplayMode", KitchenItemNameDisplayMode.AlternateKitchenName);
			MustFireItems = reader.ReadBoolean("MustFireItems", false);
			OrderItemFont = reader.ReadObject("OrderItemFont", OrderItemFont);
			QueueId = reader.ReadInt32("QueueId", QueueId);
			RowCount = reader.ReadByte("RowCount", RowCount);
			ShowAvgTicketTimeForCurrentDayPart = reader.ReadBoolean("ShowAvgTicketTimeForCurrentDayPart", false);
			ShowDestinationInHeader = reader.ReadBoolean("ShowDestinationInHeader", false);
			ShowEmployeeNameOnOrder = reader.ReadBoolean("ShowEmployeeNameOnOrder", false);
			ShowOrderTotal = reader.ReadBoolean("ShowOrderTotal", false);
			ShowSeatInformation = reader.ReadBoolean("ShowSeatInformation", false);
			SkipLineBetweenItems = reader.ReadBoolean("SkipLineBetweenItems", false);
			ShowUnsentOrders = reader.ReadBoolean("ShowUnsentOrders", false);
			CanBumpUnsentOrders = reader.ReadBoolean("CanBumpUnsentOrders", false);
			ConsolidateLikeItems = reader.ReadBoolean("ConsolidateLikeItems", false);
			ModifierItemColor = reader.ReadObject("ModifierItemColor", ModifierItemColor);
			SentItemColor = reader.ReadObject("SentItemColor", SentItemColor);
			SubsequentSendTextIndication = reader.ReadString("SubsequentSendTextIndication", SubsequentSendTextIndication);
			HeldItemColor = reader.ReadObject("HeldItemColor", HeldItemColor);
			VoidedItemColor = reader.ReadObject("VoidedItemColor", VoidedItemColor);
			UnsentItemColor = reader.ReadObject("UnsentItemColor", UnsentItemColor);
		}

		/// <summary>
		/// Writes each property under its element name. Where a third argument is given, it matches
		/// the default that Read(IXmlReader) passes for the same name and the property's
		/// XmlSerializeDefault attribute.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteObject("OrderCardBackgroundColor", OrderCardBackgroundColor, DefaultOrderCardBackgroundColor);
			writer.WriteObject("OrderCardBorderColor", OrderCardBorderColor);
			writer.WriteObject("OrderCardRecalledBorderColor", OrderCardRecalledBorderColor);
			writer.WriteObject("BumpNumberColor", BumpNumberColor);
			writer.WriteObject("BumpNumberFont", BumpNumberFont);
			writer.WriteDouble("BumpNumberOpacity", BumpNumberOpacity);
			writer.WriteByte("ColumnCount", ColumnCount);
			writer.WriteObject("DestinationFont", DestinationFont);
			writer.WriteEnum("DisplayMode", DisplayMode, KitchenDisplayMode.Order);
			writer.WriteObject("EditedItemsColor", EditedItemsColor, null);
			writer.WriteObject("EditingItemsColor", EditingItemsColor, null);
			writer.WriteEnum("ItemNameDisplayMode", ItemNameDisplayMode, KitchenItemNameDisplayMode.AlternateKitchenName);
			writer.WriteBoolean("MustFireItems", MustFireItems, false);
			writer.WriteObject("OrderItemFont", OrderItemFont);
			writer.WriteInt32("QueueId", QueueId);
			writer.WriteByte("RowCount", RowCount);
			writer.WriteBoolean("ShowAvgTicketTimeForCurrentDayPart", ShowAvgTicketTimeForCurrentDayPart, false);
			writer.WriteBoolean("ShowDestinationInHeader", ShowDestinationInHeader, false);
			writer.WriteBoolean("ShowEmployeeNameOnOrder", ShowEmployeeNameOnOrder, false);
			writer.WriteBoolean("ShowOrderTotal", ShowOrderTotal, false);
			writer.WriteBoolean("ShowSeatInformation", ShowSeatInformation, false);
			writer.WriteBoolean("SkipLineBetweenItems", SkipLineBetweenItems, false);
			writer.WriteBoolean("ShowUnsentOrders", ShowUnsentOrders, false);
			writer.WriteBoolean("CanBumpUnsentOrders", CanBumpUnsentOrders, false);
			writer.WriteBoolean("ConsolidateLikeItems", ConsolidateLikeItems, false);
			writer.WriteObject("ModifierItemColor", ModifierItemColor);
			writer.WriteObject("SentItemColor", SentItemColor);
			writer.WriteString("SubsequentSendTextIndication", SubsequentSendTextIndication);
			writer.WriteObject("HeldItemColor", HeldItemColor);
			writer.WriteObject("VoidedItemColor", VoidedItemColor);
			writer.WriteObject("UnsentItemColor", UnsentItemColor);
		}
	}
}
