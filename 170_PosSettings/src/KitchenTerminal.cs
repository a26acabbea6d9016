using System;
using System.Runtime.Serialization;

using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Object representing user defined preferences for the KDS.
	/// </summary>
	[DataContract]
	public class KitchenTerminal : Terminal
	{
		/// <summary>
		/// Obsolete settings keep their backing fields because Read and Write still carry them.
		/// Removing one would shift every later field in data already stored.
		/// </summary>
		double _bumpNumberOpacity;
		byte? _columnCount;
		KitchenDisplayMode? _displayMode;
		int _height;
		KitchenInputType _inputType;
		KitchenItemNameDisplayMode? _itemNameDisplayMode;
		int _kitchenKeyIngredientSummaryId;
		int _primaryKitchenViewId;
		int? _primaryKeypadId;
		int? _secondaryKitchenViewId;
		int? _secondaryKeypadId;
		int? _keypadId;
		bool? _mustFireItems;
		Color _orderCardBackgroundColor;
		Color _orderCardRecalledBorderColor;
		int? _queueId;
		byte? _rowCount;
		bool? _showAvgTicketTimeForCurrentDayPart;
		bool? _showDestinationInHeader;
		bool? _showEmployeeNameOnOrder;
		bool? _showOrderTotal;
		bool? _showSeatInformation;
		bool? _skipLineBetweenItems;
		SplitViewOrientationType _splitViewOrientation;
		int _width;

		/// <summary>
		/// Gets or sets the bump number color for items.  This value will override the <see cref="KitchenStatusType.Ready"/> item color.
		/// </summary>
		[DataMember]
		[Obsolete]
		public Color BumpNumberColor
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the font for the bump number.
		/// </summary>
		[DataMember]
		[Obsolete]
		public FontInfo BumpNumberFont
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the opacity for the bump numbers.
		/// </summary>
		[DataMember]
		[Obsolete]
		public double BumpNumberOpacity
		{
			get
			{
				return _bumpNumberOpacity;
			}

			set
			{
				SetProperty(ref _bumpNumberOpacity, value);
			}
		}

		/// <summary>
		/// Gets or sets the number of columns.
		/// </summary>
		[DataMember]
		[Obsolete]
		public byte? ColumnCount
		{
			get
			{
				return _columnCount;
			}

			set
			{
				SetProperty(ref _columnCount, value);
			}
		}

		/// <summary>
		/// Gets or sets the font for the destination name.
		/// </summary>
		[DataMember]
		[Obsolete]
		public FontInfo DestinationFont
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the display mode in which to display the bumped order cards.
		/// </summary>
		[DataMember]
		[Obsolete]
		public KitchenDisplayMode? DisplayMode
		{
			get
			{
				return _displayMode;
			}

			set
			{
				SetProperty(ref _displayMode, value);
			}
		}

		[DataMember]
		public int Height
		{
			get
			{
				return _height;
			}

			set
			{
				SetProperty(ref _height, value);
			}
		}

		/// <summary>
		/// Gets or sets the color of held items.
		/// </summary>
		[DataMember]
		[Obsolete]
		public Color HeldItemColor
		{
			get;
			set;
		}

		[DataMember]
		public KitchenInputType InputType
		{
			get { return _inputType; }

			set { SetProperty(ref _inputType, value); }
		}

		[DataMember]
		[Obsolete]
		public KitchenItemNameDisplayMode? ItemNameDisplayMode
		{
			get
			{
				return _itemNameDisplayMode;
			}

			set
			{
				SetProperty(ref _itemNameDisplayMode, value);
			}
		}

		[DataMember]
		[Obsolete]
		public int? KeypadId
		{
			get
			{
				return _keypadId;
			}

			set
			{
				SetProperty(ref _keypadId, value);
			}
		}

		[DataMember]
		public int KitchenKeyIngredientSummaryId
		{
			get { return _kitchenKeyIngredientSummaryId; }

			set { SetProperty(ref _kitchenKeyIngredientSummaryId, value); }
		}

		/// <summary>
		/// Gets or sets the color of modifiers within order cards.
		/// </summary>
		[DataMember]
		[Obsolete]
		public Color ModifierItemColor
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether all items must be fired together (as opposed to not fired at all)
		/// </summary>
		[DataMember]
		[Obsolete]
		public bool? MustFireItems
		{
			get
			{
				return _mustFireItems;
			}

			set
			{
				SetProperty(ref _mustFireItems, value);
			}
		}

		/// <summary>
		/// Gets or sets the background color of the order cards.
		/// </summary>
		[DataMember]
		[Obsolete]
		public Color OrderCardBackgroundColor
		{
			get
			{
				return _orderCardBackgroundColor;
			}

			set
			{
				SetProperty(ref _orderCardBackgroundColor, value);
			}
		}

		/// <summary>
		/// Gets or sets the color of the border for all order cards.
		/// </summary>
		[DataMember]
		[Obsolete]
		public Color OrderCardBorderColor
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the color of a bumped order card when recalled.
		/// </summary>
		[DataMember]
		[Obsolete]
		public Color OrderCardRecalledBorderColor
		{
			get
			{
				return _orderCardRecalledBorderColor;
			}

			set
			{
				SetProperty(ref _orderCardRecalledBorderColor, value);
			}
		}

		/// <summary>
		/// Gets or sets the order item font that will affect all display modes.
		/// </summary>
		[DataMember]
		[Obsolete]
		public FontInfo OrderItemFont
		{
			get;
			set;
		}

		[DataMember]
		public int PrimaryKitchenViewId
		{
			get { return _primaryKitchenViewId; }

			set { SetProperty(ref _primaryKitchenViewId, value); }
		}

		[DataMember]
		public int? PrimaryKeypadId
		{
			get
			{
				return _primaryKeypadId;
			}

			set
			{
				SetProperty(ref _primaryKeypadId, value);
			}
		}

		/// <summary>
		/// Gets or sets the queue id of the associated kitchen video terminal.
		/// </summary>
		[DataMember]
		[Obsolete]
		public int? QueueId
		{
			get
			{
				return _queueId;
			}

			set
			{
				SetProperty(ref _queueId, value);
			}
		}

		/// <summary>
		/// Gets or sets the number or rows, or cards in a vertical direction, that appear on the KDS.
		/// </summary>
		[DataMember]
		[Obsolete]
		public byte? RowCount
		{
			get
			{
				return _rowCount;
			}

			set
			{
				SetProperty(ref _rowCount, value);
			}
		}

		/// <summary>
		/// Gets or sets the secondary associated kitchen video terminal Id.
		/// If no secondary kitchen video terminal exists, this value will be null.
		/// </summary>
		[DataMember]
		public int? SecondaryKitchenViewId
		{
			get { return _secondaryKitchenViewId; }

			set { SetProperty(ref _secondaryKitchenViewId, value); }
		}

		[DataMember]
		public int? SecondaryKeypadId
		{
			get
			{
				return _secondaryKeypadId;
			}

			set
			{
				SetProperty(ref _secondaryKeypadId, value);
			}
		}

		/// <summary>
		/// Gets or sets the color of sent items.  This is the starting state of an item when it has been transmitted to the kitchen.
		/// </summary>
		[DataMember]
		[Obsolete]
		public Color SentItemColor
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the first column header should show the waitime since guest count was entered for the current day part.
		/// </summary>
		[DataMember]
		[Obsolete]
		public bool? ShowAvgTicketTimeForCurrentDayPart
		{
			get
			{
				return _showAvgTicketTimeForCurrentDayPart;
			}

			set
			{
				SetProperty(ref _showAvgTicketTimeForCurrentDayPart, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the destination of the ready area should be displayed in the header.
		/// </summary>
		[DataMember]
		[Obsolete]
		public bool? ShowDestinationInHeader
		{
			get
			{
				return _showDestinationInHeader;
			}

			set
			{
				SetProperty(ref _showDestinationInHeader, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not to display the employee name on a recalled order card.
		/// </summary>
		[DataMember]
		[Obsolete]
		public bool? ShowEmployeeNameOnOrder
		{
			get
			{
				return _showEmployeeNameOnOrder;
			}

			set
			{
				SetProperty(ref _showEmployeeNameOnOrder, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not to display the order total to the user.
		/// </summary>
		[DataMember]
		[Obsolete]
		public bool? ShowOrderTotal
		{
			get
			{
				return _showOrderTotal;
			}

			set
			{
				SetProperty(ref _showOrderTotal, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the seat header should be displayed on the order card.
		/// </summary>
		[DataMember]
		[Obsolete]
		public bool? ShowSeatInformation
		{
			get
			{
				return _showSeatInformation;
			}

			set
			{
				SetProperty(ref _showSeatInformation, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not to skip a line between subsequent items when displaying items.
		/// </summary>
		[DataMember]
		[Obsolete]
		public bool? SkipLineBetweenItems
		{
			get
			{
				return _skipLineBetweenItems;
			}

			set
			{
				SetProperty(ref _skipLineBetweenItems, value);
			}
		}

		[DataMember]
		public SplitViewOrientationType SplitViewOrientation
		{
			get { return _splitViewOrientation; }

			set { SetProperty(ref _splitViewOrientation, value); }
		}

		[DataMember]
		public Color SplitViewDividerColor
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the color of unsent items (i.e. cannot transmit until added to order).
		/// </summary>
		[DataMember]
		[Obsolete]
		public Color UnsentItemColor
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the color of void items.
		/// </summary>
		[DataMember]
		[Obsolete]
		public Color VoidedItemColor
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the total number of columns, or cards in a horizontal direction, that appear on the KDS.
		/// </summary>
		[DataMember]
		public int Width
		{
			get
			{
				return _width;
			}

			set
			{
				SetProperty(ref _width, value);
			}
		}

		/// <summary>
		/// The base constructor is given TerminalType.Kitchen, so every instance is a kitchen
		/// terminal.
		/// </summary>
		public KitchenTerminal() : base(TerminalType.Kitchen)
		{
			// SplitViewDividerColor is written with WriteObject rather than WriteObjectNull, so it
			// starts as a color object instead of null.
			SplitViewDividerColor = new Color();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// Backing fields are read first, in alphabetical field order, except that _keypadId
			// comes before _kitchenKeyIngredientSummaryId. Write lists them the same way, and the
			// two lists must stay paired line for line.
			_bumpNumberOpacity = reader.ReadDouble();
			// The Null reader variants restore both null and a value, so a null setting comes back
			// as null instead of zero or false.
			_columnCount = reader.ReadByteNull();
			// Nullable enums travel as nullable bytes, so their values must fit in a byte.
			_displayMode = (KitchenDisplayMode?)reader.ReadByteNull();
			_height = reader.ReadInt32();
			_inputType = (KitchenInputType)reader.ReadByte();
			_itemNameDisplayMode = (KitchenItemNameDisplayMode?)reader.ReadByteNull();
			_keypadId = reader.ReadInt32Null();
			_kitchenKeyIngredientSummaryId = reader.ReadInt32();
			_mustFireItems = reader.ReadBooleanNull();
			// This color is a backing-field setting, but it is read as an object that may be null,
			// unlike the plain value fields around it.
			_orderCardBackgroundColor = reader.ReadObjectNull<Color>();
			_primaryKitchenViewId = reader.ReadInt32();
			_primaryKeypadId = reader.ReadInt32Null();
			_queueId = reader.ReadInt32Null();
			_rowCount = reader.ReadByteNull();
			_secondaryKitchenViewId = reader.ReadInt32Null();
			_secondaryKeypadId = reader.ReadInt32Null();
			_showAvgTicketTimeForCurrentDayPart = reader.ReadBooleanNull();
			_showDestinationInHeader = reader.ReadBooleanNull();
			_showEmployeeNameOnOrder = reader.ReadBooleanNull();
			_showOrderTotal = reader.ReadBooleanNull();
			_showSeatInformation = reader.ReadBooleanNull();
			_skipLineBetweenItems = reader.ReadBooleanNull();
			// The split view orientation is stored as one non-nullable byte, so it always has a
			// value after Read.
			_splitViewOrientation = (SplitViewOrientationType)reader.ReadByte();
			_width = reader.ReadInt32();

			// Auto-properties are read after all backing fields, in the order Write uses. They are
			// assigned through their setters, but those setters raise no change notification.
			BumpNumberColor = reader.ReadObjectNull<Color>();
			BumpNumberFont = reader.ReadObjectNull<FontInfo>();
			DestinationFont = reader.ReadObjectNull<FontInfo>();
			HeldItemColor = reader.ReadObjectNull<Color>();
			ModifierItemColor = reader.ReadObjectNull<Color>();
			OrderCardBorderColor = reader.ReadObjectNull<Color>();
			OrderCardRecalledBorderColor = reader.ReadObjectNull<Color>();
			OrderItemFont = reader.ReadObjectNull<FontInfo>();
			SentItemColor = reader.ReadObjectNull<Color>();
			// The divider color is read with ReadObject, not ReadObjectNull, matching WriteObject
			// in Write. Changing one side only would break the layout of the data.
			SplitViewDividerColor = reader.ReadObject<Color>();
			UnsentItemColor = reader.ReadObjectNull<Color>();
			VoidedItemColor = reader.ReadObjectNull<Color>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			// This must mirror Read: backing fields first, then the auto-property objects, with
			// the same Null or non-Null variant for each.
			writer.WriteDouble(_bumpNumberOpacity);
			writer.WriteByteNull(_columnCount);
			writer.WriteByteNull((byte?)_displayMode);
			writer.WriteInt32(_height);
			writer.WriteByte((byte)_inputType);
			writer.WriteByteNull((byte?)_itemNameDisplayMode);
			writer.WriteInt32Null(_keypadId);
			writer.WriteInt32(_kitchenKeyIngredientSummaryId);
			writer.WriteBooleanNull(_mustFireItems);
			// Written as an object that may be null, to match ReadObjectNull in Read.
			writer.WriteObjectNull(_orderCardBackgroundColor);
			writer.WriteInt32(_primaryKitchenViewId);
			writer.WriteInt32Null(_primaryKeypadId);
			writer.WriteInt32Null(_queueId);
			writer.WriteByteNull(_rowCount);
			writer.WriteInt32Null(_secondaryKitchenViewId);
			writer.WriteInt32Null(_secondaryKeypadId);
			writer.WriteBooleanNull(_showAvgTicketTimeForCurrentDayPart);
			writer.WriteBooleanNull(_showDestinationInHeader);
			writer.WriteBooleanNull(_showEmployeeNameOnOrder);
			writer.WriteBooleanNull(_showOrderTotal);
			writer.WriteBooleanNull(_showSeatInformation);
			writer.WriteBooleanNull(_skipLineBetweenItems);
			writer.WriteByte((byte)_splitViewOrientation);
			writer.WriteInt32(_width);

			// The object settings follow the same order as the second block in Read. Every one
			// except SplitViewDividerColor allows null.
			writer.WriteObjectNull(BumpNumberColor);
			writer.WriteObjectNull(BumpNumberFont);
			writer.WriteObjectNull(DestinationFont);
			writer.WriteObjectNull(HeldItemColor);
			writer.WriteObjectNull(ModifierItemColor);
			writer.WriteObjectNull(OrderCardBorderColor);
			writer.WriteObjectNull(OrderCardRecalledBorderColor);
			writer.WriteObjectNull(OrderItemFont);
			writer.WriteObjectNull(SentItemColor);
			// WriteObject is used here instead of WriteObjectNull, which matches ReadObject on the
			// read side. The constructor sets a value so that new instances have one to write.
			writer.WriteObject(SplitViewDividerColor);
			writer.WriteObjectNull(UnsentItemColor);
			writer.WriteObjectNull(VoidedItemColor);
		}
	}
}
