/*
 * Abstract base for order-list panel controls, holding their display flags, two opacities, a
 * style, a combo auto-select choice and many state colors. Subclasses supply only a control type
 * to the protected constructor, which sets the base options and gives every color and the font a
 * fresh instance. Read and Write extend the base stream with all these fields in one shared order;
 * bools, doubles, enums as single bytes and colors as objects. Two colors use the nullable object
 * calls on both sides.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	[DataContract]
	public abstract class OrderList : PanelControl
	{
		private bool _allowModifierSelection;
		private bool _allowMultiSelectionMode;
		private bool _autoSelectComboItemComponent;
		/// <summary>
		/// Stored as a single byte in the stream, so its values must stay within 0 to 255.
		/// </summary>
		private AutoSelectComboItemIndexChoice _autoSelectComboItemIndexChoice;
		/// <summary>
		/// No range is enforced here; whatever double is set is written and read back unchanged.
		/// </summary>
		private double _borderOpacity;
		private Color _closedOrderColor;
		private bool _consolidateLikeItems;
		private Color _editingItemLabelColor;
		private Color _heldItemColor;
		private bool _hideTotalsSection;
		private bool _highlightEntireCombo;
		private Color _itemDiscountColor;
		private double _listOpacity;
		private Color _newOrderColor;
		private Color _offlineColor;
		private Color _openOrderColor;
		/// <summary>
		/// Like the combo choice, this enum is written as one byte.
		/// </summary>
		private OrderListStyle _orderListStyle;
		private Color _selectedItemColor;
		private Color _selectedComboColor;
		private Color _sentItemColor;
		private bool _showDiscountOnItem;
		private bool _showOfflineIndicator;
		private bool _showScrollbars;
		private bool _showSubtotalBySeat;
		private Color _totalItemColor;
		private Color _trainingColor;
		private Color _unsentItemColor;
		private Color _voidedItemColor;
		
		#region Properties

		[DataMember]
		public bool AllowModifierSelection
		{
			get { return _allowModifierSelection; }
			set { SetProperty(ref _allowModifierSelection, value, "AllowModifierSelection"); }
		}

		[DataMember]
		public bool AllowMultiSelectionMode
		{
			get { return _allowMultiSelectionMode; }
			set { SetProperty(ref _allowMultiSelectionMode, value, "AllowMultiSelectionMode"); }
		}

		[DataMember]
		public bool AutoSelectComboItemComponent
		{
			get { return _autoSelectComboItemComponent; }
			set { SetProperty(ref _autoSelectComboItemComponent, value, "AutoSelectComboItemComponent"); }
		}

		[DataMember]
		public AutoSelectComboItemIndexChoice AutoSelectComboItemIndexChoice
		{
			get { return _autoSelectComboItemIndexChoice; }
			set { SetProperty(ref _autoSelectComboItemIndexChoice, value, "AutoSelectComboItemIndexChoice"); }
		}

		[DataMember]
		public double BorderOpacity
		{
			get { return _borderOpacity; }
			set { SetProperty(ref _borderOpacity, value, "BorderOpacity"); }
		}

		[DataMember]
		public Color ClosedOrderColor
		{
			get { return _closedOrderColor; }
			set { SetProperty(ref _closedOrderColor, value, "ClosedOrderColor"); }
		}

		[DataMember]
		public bool ConsolidateLikeItems
		{
			get { return _consolidateLikeItems; }
			set { SetProperty(ref _consolidateLikeItems, value, "ConsolidateLikeItems"); }
		}

		/// <summary>
		/// One of the two colors written and read with the nullable object calls, unlike the other
		/// colors here.
		/// </summary>
		[DataMember]
		public Color EditingItemLabelColor
		{
			get { return _editingItemLabelColor; }
			set { SetProperty(ref _editingItemLabelColor, value, "EditingItemLabelColor"); }
		}

		[DataMember]
		public Color HeldItemColor
		{
			get { return _heldItemColor; }
			set { SetProperty(ref _heldItemColor, value, "HeldItemColor"); }
		}

		[DataMember]
		public bool HideTotalsSection
		{
			get { return _hideTotalsSection; }
			set { SetProperty(ref _hideTotalsSection, value, "HideTotalsSection"); }
		}

		[DataMember]
		public bool HighlightEntireCombo
		{
			get { return _highlightEntireCombo; }
			set { SetProperty(ref _highlightEntireCombo, value, "HighlightEntireCombo"); }
		}

		[DataMember]
		public Color ItemDiscountColor
		{
			get { return _itemDiscountColor; }
			set { SetProperty(ref _itemDiscountColor, value, "ItemDiscountColor"); }
		}

		[DataMember]
		public double ListOpacity
		{
			get { return _listOpacity; }
			set { SetProperty(ref _listOpacity, value, "ListOpacity"); }
		}

		[DataMember]
		public Color NewOrderColor
		{
			get { return _newOrderColor; }
			set { SetProperty(ref _newOrderColor, value, "NewOrderColor"); }
		}

		[DataMember]
		public Color OfflineColor
		{
			get { return _offlineColor; }
			set { SetProperty(ref _offlineColor, value, "OfflineColor"); }
		}

		[DataMember]
		public Color OpenOrderColor
		{
			get { return _openOrderColor; }
			set { SetProperty(ref _openOrderColor, value, "OpenOrderColor"); }
		}

		[DataMember]
		public OrderListStyle OrderListStyle
		{
			get { return _orderListStyle; }
			set { SetProperty(ref _orderListStyle, value, "OrderListStyle"); }
		}

		[DataMember]
		public Color SelectedItemColor
		{
			get { return _selectedItemColor; }
			set { SetProperty(ref _selectedItemColor, value, "SelectedItemColor"); }
		}

		/// <summary>
		/// The second color that goes through WriteObjectNull and ReadObjectNull.
		/// </summary>
		[DataMember]
		public Color SelectedComboColor
		{
			get { return _selectedComboColor; }
			set { SetProperty(ref _selectedComboColor, value, "SelectedComboColor"); }
		}

		[DataMember]
		public Color SentItemColor
		{
			get { return _sentItemColor; }
			set { SetProperty(ref _sentItemColor, value, "SentItemColor"); }
		}

		[DataMember]
		public bool ShowDiscountOnItem
		{
			get { return _showDiscountOnItem; }
			set { SetProperty(ref _showDiscountOnItem, value, "ShowDiscountOnItem"); }
		}

		[DataMember]
		public bool ShowOfflineIndicator
		{
			get { return _showOfflineIndicator; }
			set { SetProperty(ref _showOfflineIndicator, value, "ShowOfflineIndicator"); }
		}

		[DataMember]
		public bool ShowScrollbars
		{
			get { return _showScrollbars; }
			set { SetProperty(ref _showScrollbars, value, "ShowScrollbars"); }
		}

		[DataMember]
		public bool ShowSubtotalBySeat
		{
			get { return _showSubtotalBySeat; }
			set { SetProperty(ref _showSubtotalBySeat, value, "ShowSubtotalBySeat"); }
		}

		[DataMember]
		public Color TotalItemColor
		{
			get { return _totalItemColor; }
			set { SetProperty(ref _totalItemColor, value, "TotalItemColor"); }
		}

		[DataMember]
		public Color TrainingColor
		{
			get { return _trainingColor; }
			set { SetProperty(ref _trainingColor, value, "TrainingColor"); }
		}

		[DataMember]
		public Color UnsentItemColor
		{
			get { return _unsentItemColor; }
			set { SetProperty(ref _unsentItemColor, value, "UnsentItemColor"); }
		}

		[DataMember]
		public Color VoidedItemColor
		{
			get { return _voidedItemColor; }
			set { SetProperty(ref _voidedItemColor, value, "VoidedItemColor"); }
		}
		#endregion

		/// <summary>
		/// Every order list gets only background color and font options; no border or text color
		/// flag is passed, though TextColor is still given a value below.
		/// </summary>
		protected OrderList(PanelControlType type)
			: base
			(
				type: type,
				options: PanelControlOptions.HasBackgroundColor |
				PanelControlOptions.HasFont
			)
		{
			// Each color, including the inherited background and text colors, and the font start
			// as new instances, so a fresh order list has no null color or font until Read
			// replaces them.
			BackgroundColor = new Color();
			ClosedOrderColor = new Color();
			Font = new FontInfo();
			EditingItemLabelColor = new Color();
			HeldItemColor = new Color();
			ItemDiscountColor = new Color();
			NewOrderColor = new Color();
			OfflineColor = new Color();
			OpenOrderColor = new Color();
			SelectedItemColor = new Color();
			SelectedComboColor = new Color();
			SentItemColor = new Color();
			TextColor = new Color();
			TotalItemColor = new Color();
			TrainingColor = new Color();
			UnsentItemColor = new Color();
			VoidedItemColor = new Color();
		}

		/// <summary>
		/// Assigns the backing fields directly, so the setters' SetProperty calls are not run while
		/// reading. The order below must match Write field for field; swapping two lines on one
		/// side only would make every later value be read from the wrong bytes.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_allowModifierSelection = reader.ReadBoolean();
			_allowMultiSelectionMode = reader.ReadBoolean();
			_autoSelectComboItemComponent = reader.ReadBoolean();
			// The byte is cast back to the enum without a check, so an unknown byte yields an
			// unnamed enum value.
			_autoSelectComboItemIndexChoice = (AutoSelectComboItemIndexChoice)reader.ReadByte();
			_borderOpacity = reader.ReadDouble();
			_closedOrderColor = reader.ReadObject<Color>();
			_consolidateLikeItems = reader.ReadBoolean();
			// Uses the nullable read because Write uses WriteObjectNull for this color; the pair
			// must match.
			_editingItemLabelColor = reader.ReadObjectNull<Color>();
			_heldItemColor = reader.ReadObject<Color>();
			_hideTotalsSection = reader.ReadBoolean();
			_highlightEntireCombo = reader.ReadBoolean();
			_itemDiscountColor = reader.ReadObject<Color>();
			_listOpacity = reader.ReadDouble();
			_newOrderColor = reader.ReadObject<Color>();
			_offlineColor = reader.ReadObject<Color>();
			_openOrderColor = reader.ReadObject<Color>();
			// Read as a single byte, mirroring the byte cast in Write.
			_orderListStyle = (OrderListStyle)reader.ReadByte();
			_selectedItemColor = reader.ReadObject<Color>();
			// Nullable read, matching WriteObjectNull for the selected combo color.
			_selectedComboColor = reader.ReadObjectNull<Color>();
			_sentItemColor = reader.ReadObject<Color>();
			_showDiscountOnItem = reader.ReadBoolean();
			_showOfflineIndicator = reader.ReadBoolean();
			_showScrollbars = reader.ReadBoolean();
			_showSubtotalBySeat = reader.ReadBoolean();
			_totalItemColor = reader.ReadObject<Color>();
			_trainingColor = reader.ReadObject<Color>();
			_unsentItemColor = reader.ReadObject<Color>();
			_voidedItemColor = reader.ReadObject<Color>();
		}

		/// <summary>
		/// Base data first, then each field in the same sequence Read expects; a new field must be
		/// added at the same spot in both methods.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteBoolean(_allowModifierSelection);
			writer.WriteBoolean(_allowMultiSelectionMode);
			writer.WriteBoolean(_autoSelectComboItemComponent);
			// Casting to byte keeps only the low 8 bits, so enum values above 255 would not
			// survive the round trip.
			writer.WriteByte((byte)_autoSelectComboItemIndexChoice);
			writer.WriteDouble(_borderOpacity);
			writer.WriteObject(_closedOrderColor);
			writer.WriteBoolean(_consolidateLikeItems);
			// This color and the selected combo color are the only ones written with the nullable
			// call.
			writer.WriteObjectNull(_editingItemLabelColor);
			writer.WriteObject(_heldItemColor);
			writer.WriteBoolean(_hideTotalsSection);
			writer.WriteBoolean(_highlightEntireCombo);
			writer.WriteObject(_itemDiscountColor);
			writer.WriteDouble(_listOpacity);
			writer.WriteObject(_newOrderColor);
			writer.WriteObject(_offlineColor);
			writer.WriteObject(_openOrderColor);
			writer.WriteByte((byte)_orderListStyle);
			writer.WriteObject(_selectedItemColor);
			// Must stay paired with ReadObjectNull in Read.
			writer.WriteObjectNull(_selectedComboColor);
			writer.WriteObject(_sentItemColor);
			writer.WriteBoolean(_showDiscountOnItem);
			writer.WriteBoolean(_showOfflineIndicator);
			writer.WriteBoolean(_showScrollbars);
			writer.WriteBoolean(_showSubtotalBySeat);
			writer.WriteObject(_totalItemColor);
			writer.WriteObject(_trainingColor);
			writer.WriteObject(_unsentItemColor);
			// Last field of the order-list format; subclasses that add fields would append them
			// after this.
			writer.WriteObject(_voidedItemColor);
		}
	}
}
