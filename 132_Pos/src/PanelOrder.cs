namespace Pos
{
	using System;
	using System.Linq;
	using Syrator.Foundation;
	using Syrator.Settings.Common;

	/// <summary>
	/// PanelOrder panel control.
	/// </summary>
	[Serializable]
	public class PanelOrder : PanelControl, Pos.UIControls.IHasFont
	{
		/// <summary>
		/// Gets or sets a value indicating whether to allow modifier selection.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool AllowModifierSelection { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether to allow multi-selection mode.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool AllowMultiSelectionMode { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to auto select combo item component.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool AutoSelectComboItemComponent { get; set; }
		
		/// <summary>
		/// Gets or sets auto select combo item index choice.
		/// </summary>
		public AutoSelectComboItemIndexChoiceType AutoSelectComboItemIndexChoice { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether to consolidate like items.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool ConsolidateLikeItems { get; set; }

		/// <summary>
		/// Gets or sets the color of the editing item label text such as (Qty, Seat, etc).
		/// </summary>		
		[SerializeNull]
		public ColorInfo EditingItemLabelColor { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether to highlight entire combo.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool HighlightEntireCombo { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to show scroll bars.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool ShowScrollBars { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to show subtotal by seat.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool ShowSubTotalBySeat { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether to hide totals section.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool HideTotalsSection { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to show discount on item.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool ShowDiscountOnItem { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether to show offline indicator.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool ShowOfflineIndicator { get; set; }

		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>		
		public ColorInfo TextColor { get; set; }

		/// <summary>
		/// Gets or sets the color of the sent item.
		/// </summary>		
		public ColorInfo SentItemColor { get; set; }

		/// <summary>
		/// Gets or sets the color of the held item.
		/// </summary>		
		public ColorInfo HeldItemColor { get; set; }

		/// <summary>
		/// Gets or sets the color of the voided item.
		/// </summary>		
		public ColorInfo VoidedItemColor { get; set; }
		
		/// <summary>
		/// Gets or sets the color of the unsent item.
		/// </summary>		
		public ColorInfo UnsentItemColor { get; set; }

		/// <summary>
		/// Gets or sets the color of the item discount.
		/// </summary>		
		public ColorInfo ItemDiscountColor { get; set; }

		/// <summary>
		/// Gets or sets border opacity.
		/// </summary>
		public double BorderOpacity { get; set; }

		/// <summary>
		/// Gets or sets the list opacity.
		/// </summary>
		public double ListOpacity { get; set; }
		
		/// <summary>
		/// Gets or sets the color of the background.
		/// </summary>		
		public ColorInfo BackgroundColor { get; set; }

		/// <summary>
		/// Gets or sets the color of the selected item.
		/// </summary>		
		public ColorInfo SelectedItemColor { get; set; }

		/// <summary>
		/// Gets or sets the color of the selected combo.
		/// </summary>		
		[SerializeNull]
		public ColorInfo SelectedComboColor { get; set; }

		/// <summary>
		/// Gets or sets the text font.
		/// </summary>
		public FontInfo Font { get; set; }
		
		/// <summary>
		/// Gets or sets information for item image.
		/// </summary>		
		[SerializeIgnore]
		[TypingIgnore]
		[XmlSerializeIgnore]
		private BitmapInfo ItemImageInfo { get; set; }
		
		/// <summary>
		/// Gets or sets the color of the training.
		/// </summary>		
		public ColorInfo TrainingColor { get; set; }
		
		/// <summary>
		/// Gets or sets the color of new order heading.
		/// </summary>		
		public ColorInfo NewOrderColor { get; set; }

		/// <summary>
		/// Gets or sets the color of open order heading.
		/// </summary>		
		public ColorInfo OpenOrderColor { get; set; }

		/// <summary>
		/// Gets or sets the color of closed order heading.
		/// </summary>		
		public ColorInfo ClosedOrderColor { get; set; }

		/// <summary>
		/// Gets or sets the color of the total item in the order list.
		/// </summary>		
		public ColorInfo TotalItemColor { get; set; }

		/// <summary>
		/// Gets or sets the color shown when the revenue center is offline and alwaysshow offline is set to true.
		/// </summary>		
		public ColorInfo OfflineColor { get; set; }

		/// <summary>
		/// Gets or sets the style type.
		/// </summary>
		public OrderListStyleType StyleType { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PanelOrder"/> class.
		/// </summary>
		public PanelOrder()
			: this(PanelControlType.Order)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PanelOrder"/> class.
		/// </summary>
		/// <param name="type">The panel control type.</param>
		protected PanelOrder(PanelControlType type)
			: base(type)
		{			
			// These defaults remain in place when an XML file leaves out BorderOpacity,
			// ListOpacity or Font, because the XML Read passes the current values as fallbacks.
			this.CornerRadius = 10;
			this.Font = new FontInfo();
			// With both opacities at 0.75, a quarter of what lies behind the border and the list
			// shows through.
			this.BorderOpacity = 0.75;
			this.ListOpacity = 0.75;
		}

		/// <summary>
		/// De-serializes the object from the IReader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void Read(IReader reader)
		{
			// The base fields come first in both binary Read and Write, and this order must stay
			// the same in both methods.
			base.Read(reader);
			this.AllowModifierSelection = reader.ReadBoolean();			
			this.AllowMultiSelectionMode = reader.ReadBoolean();			
			this.AutoSelectComboItemComponent = reader.ReadBoolean();
			// The enum is stored as an Int16, so it can only hold values that fit in a short.
			this.AutoSelectComboItemIndexChoice = (AutoSelectComboItemIndexChoiceType)reader.ReadInt16();
			this.ConsolidateLikeItems = reader.ReadBoolean();
			// This is one of only two colours read with ReadObjectNull, which lets it be null. The
			// other is SelectedComboColor. Write uses WriteObjectNull for the same two, and the
			// two pairs must match.
			this.EditingItemLabelColor = reader.ReadObjectNull<ColorInfo>();
			this.HighlightEntireCombo = reader.ReadBoolean();
			this.ShowScrollBars = reader.ReadBoolean();
			this.ShowSubTotalBySeat = reader.ReadBoolean();
			this.HideTotalsSection = reader.ReadBoolean();
			this.ShowDiscountOnItem = reader.ReadBoolean();
			this.ShowOfflineIndicator = reader.ReadBoolean();
			this.TextColor = reader.ReadObject<ColorInfo>();
			this.SentItemColor = reader.ReadObject<ColorInfo>();        
			this.HeldItemColor = reader.ReadObject<ColorInfo>();			
			this.VoidedItemColor = reader.ReadObject<ColorInfo>();
			this.UnsentItemColor = reader.ReadObject<ColorInfo>();
			this.ItemDiscountColor = reader.ReadObject<ColorInfo>();
			// Opacities are written as raw doubles and are not checked against any range when they
			// are read back.
			this.BorderOpacity = reader.ReadDouble();
			this.ListOpacity = reader.ReadDouble();
			this.BackgroundColor = reader.ReadObject<ColorInfo>();
			this.SelectedItemColor = reader.ReadObject<ColorInfo>();
			this.SelectedComboColor = reader.ReadObjectNull<ColorInfo>();
			this.Font = reader.ReadObject<FontInfo>();
			this.TrainingColor = reader.ReadObject<ColorInfo>();
			this.NewOrderColor = reader.ReadObject<ColorInfo>();
			this.OpenOrderColor = reader.ReadObject<ColorInfo>();
			this.ClosedOrderColor = reader.ReadObject<ColorInfo>();
			this.TotalItemColor = reader.ReadObject<ColorInfo>();
			this.OfflineColor = reader.ReadObject<ColorInfo>();
			// Every field in this method is read in exactly the order Write emits it. Adding,
			// removing or reordering a field in one method without doing the same in the other
			// corrupts every field that follows it.
			this.StyleType = (OrderListStyleType)reader.ReadInt16();
		}

		/// <summary>
		/// Serializes the object into the IWriter.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(this.AllowModifierSelection);
			writer.WriteBoolean(this.AllowMultiSelectionMode);
			writer.WriteBoolean(this.AutoSelectComboItemComponent);
			writer.WriteInt16((short)this.AutoSelectComboItemIndexChoice);
			writer.WriteBoolean(this.ConsolidateLikeItems);			
			writer.WriteObjectNull(this.EditingItemLabelColor);
			writer.WriteBoolean(this.HighlightEntireCombo);
			writer.WriteBoolean(this.ShowScrollBars);
			writer.WriteBoolean(this.ShowSubTotalBySeat);
			writer.WriteBoolean(this.HideTotalsSection);
			writer.WriteBoolean(this.ShowDiscountOnItem);
			writer.WriteBoolean(this.ShowOfflineIndicator);
			writer.WriteObject(this.TextColor);
			writer.WriteObject(this.SentItemColor);
			writer.WriteObject(this.HeldItemColor);
			writer.WriteObject(this.VoidedItemColor);
			writer.WriteObject(this.UnsentItemColor);
			writer.WriteObject(this.ItemDiscountColor);
			writer.WriteDouble(this.BorderOpacity);
            writer.WriteDouble(this.ListOpacity);
            writer.WriteObject(this.BackgroundColor);
			writer.WriteObject(this.SelectedItemColor);
			writer.WriteObjectNull(this.SelectedComboColor);
			writer.WriteObject(this.Font);
			writer.WriteObject(this.TrainingColor);
			writer.WriteObject(this.NewOrderColor);
			writer.WriteObject(this.OpenOrderColor);
			writer.WriteObject(this.ClosedOrderColor);
			writer.WriteObject(this.TotalItemColor);
			writer.WriteObject(this.OfflineColor);
			writer.WriteInt16((short)this.StyleType);
		}

		/// <summary>
		/// De-serializes the XML using the specified IXmlReader.
		/// </summary>
		/// <param name="reader">The XML reader.</param>
		protected override void Read(IXmlReader reader)
		{			
			base.Read(reader);
			this.AllowModifierSelection = reader.ReadBoolean("AllowModifierSelection", false);
			this.AllowMultiSelectionMode = reader.ReadBoolean("AllowMultiSelectionMode", true);
			this.AutoSelectComboItemComponent = reader.ReadBoolean("AutoSelectComboItemComponent", false);
			// The element name ends in "Type", unlike the property name, and Write uses the same
			// name. Renaming one side makes the value drop back to its current value when the file
			// is read.
			this.AutoSelectComboItemIndexChoice = reader.ReadEnum("AutoSelectComboItemIndexChoiceType", this.AutoSelectComboItemIndexChoice);
			this.ConsolidateLikeItems = reader.ReadBoolean("ConsolidateLikeItems", false);			
			this.EditingItemLabelColor = reader.ReadObject<ColorInfo>("EditingItemLabelColor", this.EditingItemLabelColor);
			this.HighlightEntireCombo = reader.ReadBoolean("HighlightEntireCombo", false);
			this.ShowScrollBars = reader.ReadBoolean("ShowScrollBars", true);
			this.ShowSubTotalBySeat = reader.ReadBoolean("ShowSubTotalBySeat", false);
			this.HideTotalsSection = reader.ReadBoolean("HideTotalsSection", false);
			this.ShowDiscountOnItem = reader.ReadBoolean("ShowDiscountOnItem", false);
			this.ShowOfflineIndicator = reader.ReadBoolean("ShowOfflineIndicator", true);
            // Colours missing from the XML keep their current values, which are null for a freshly
            // constructed instance.
            this.TextColor = reader.ReadObject<ColorInfo>("TextColor", this.TextColor);
            this.SentItemColor = reader.ReadObject<ColorInfo>("SentItemColor", this.SentItemColor);
            this.HeldItemColor = reader.ReadObject<ColorInfo>("HeldItemColor", this.HeldItemColor);
            this.VoidedItemColor = reader.ReadObject<ColorInfo>("VoidedItemColor", this.VoidedItemColor);
            this.UnsentItemColor = reader.ReadObject<ColorInfo>("UnsentItemColor", this.UnsentItemColor);
            this.ItemDiscountColor = reader.ReadObject<ColorInfo>("ItemDiscountColor", this.ItemDiscountColor);
            this.BorderOpacity = reader.ReadDouble("BorderOpacity", this.BorderOpacity);
            this.ListOpacity = reader.ReadDouble("ListOpacity", this.ListOpacity);
            this.BackgroundColor = reader.ReadObject<ColorInfo>("BackgroundColor", this.BackgroundColor);
            this.SelectedItemColor = reader.ReadObject<ColorInfo>("SelectedItemColor", this.SelectedItemColor);
            this.SelectedComboColor = reader.ReadObject<ColorInfo>("SelectedComboColor", this.SelectedComboColor);
            this.Font = reader.ReadObject<FontInfo>("Font", this.Font);
			this.TrainingColor = reader.ReadObject<ColorInfo>("TrainingColor", this.TrainingColor);
			this.NewOrderColor = reader.ReadObject<ColorInfo>("NewOrderColor", this.NewOrderColor);
			this.OpenOrderColor = reader.ReadObject<ColorInfo>("OpenOrderColor", this.OpenOrderColor);
			this.ClosedOrderColor = reader.ReadObject<ColorInfo>("ClosedOrderColor", this.ClosedOrderColor);
			this.TotalItemColor = reader.ReadObject<ColorInfo>("TotalItemColor", this.TotalItemColor);
			this.OfflineColor = reader.ReadObject<ColorInfo>("OfflineColor", this.OfflineColor);
			this.StyleType = reader.ReadEnum("StyleType", this.StyleType);
			// Older element names are checked after the current ones, so when both are present the
			// older name's value takes precedence.
			var trainingColor = reader.ReadObject<ColorInfo>("TrainingColorColor", null);
			if (trainingColor != null)
			{
				this.TrainingColor = trainingColor;
			}

			// A plain "Color" element is treated as the background colour.
			var backgroundColor = reader.ReadObject<ColorInfo>("Color", null);
			if (backgroundColor != null)
			{
				this.BackgroundColor = backgroundColor;
			}

			// "SelectedColor" is treated as the older name for SelectedItemColor.
			var selectedColor = reader.ReadObject<ColorInfo>("SelectedColor", null);
			if (selectedColor != null)
			{
				this.SelectedItemColor = selectedColor;
			}

			// When no combo colour is given, it falls back to the background colour, or stays null
			// if that is null too. The binary Read has no such fallback.
			if (this.SelectedComboColor == null)
			{
				this.SelectedComboColor = this.BackgroundColor;
			}
		}

		/// <summary>
		/// Serializes the object using the specified IXmlWriter.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		protected override void Write(IXmlWriter writer)
		{
			// Each write must use the same element name, and for booleans the same default, as the
			// matching read. A boolean equal to its default is passed as that default, so the two
			// sides have to agree for the value to round-trip.
			base.Write(writer);
			writer.WriteBoolean("AllowModifierSelection", this.AllowModifierSelection, false);
			writer.WriteBoolean("AllowMultiSelectionMode", this.AllowMultiSelectionMode, true);
			writer.WriteBoolean("AutoSelectComboItemComponent", this.AutoSelectComboItemComponent, false);
			// No default is passed here, unlike the booleans, and Read falls back to the
			// property's current value.
			writer.WriteEnum("AutoSelectComboItemIndexChoiceType", this.AutoSelectComboItemIndexChoice); 
			writer.WriteBoolean("ConsolidateLikeItems", this.ConsolidateLikeItems, false);
			writer.WriteObject("EditingItemLabelColor", this.EditingItemLabelColor);
			writer.WriteBoolean("HighlightEntireCombo", this.HighlightEntireCombo, false);
			writer.WriteBoolean("ShowScrollBars", this.ShowScrollBars, true);
			writer.WriteBoolean("ShowSubTotalBySeat", this.ShowSubTotalBySeat, false);
			writer.WriteBoolean("HideTotalsSection", this.HideTotalsSection, false);
			writer.WriteBoolean("ShowDiscountOnItem", this.ShowDiscountOnItem, false);
			writer.WriteBoolean("ShowOfflineIndicator", this.ShowOfflineIndicator, true);
			writer.WriteObject("TextColor", this.TextColor);
			writer.WriteObject("SentItemColor", this.SentItemColor);
			writer.WriteObject("HeldItemColor", this.HeldItemColor);
			writer.WriteObject("VoidedItemColor", this.VoidedItemColor);
			writer.WriteObject("UnsentItemColor", this.UnsentItemColor);
			writer.WriteObject("ItemDiscountColor", this.ItemDiscountColor);
			writer.WriteDouble("BorderOpacity", this.BorderOpacity);
            writer.WriteDouble("ListOpacity", this.ListOpacity);
            writer.WriteObject("BackgroundColor", this.BackgroundColor);
            writer.WriteObject("SelectedItemColor", this.SelectedItemColor);
            writer.WriteObject("SelectedComboColor", this.SelectedComboColor);
            writer.WriteObject("Font", this.Font);
            writer.WriteObject("TrainingColor", this.TrainingColor);
			writer.WriteObject("NewOrderColor", this.NewOrderColor);
			writer.WriteObject("OpenOrderColor", this.OpenOrderColor);
			writer.WriteObject("ClosedOrderColor", this.ClosedOrderColor);
			writer.WriteObject("TotalItemColor", this.TotalItemColor);
			writer.WriteObject("OfflineColor", this.OfflineColor);
			writer.WriteEnum("StyleType", this.StyleType);
		}
	}
}
