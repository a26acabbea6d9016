/*
 * Holds the settings of one screen panel: position and size as 16-bit values, colors, font,
 * optional title, optional border and background-image modes, and a list of child panel controls.
 * The constructor fills the colors, font and list with new instances. Read and Write extend the
 * base stream with these fields in a shared order, then the controls as a 32-bit count followed
 * by, per control, a one-byte type tag and the control itself. Read maps each tag back to a
 * concrete class and throws on a tag it does not know.
 */
using Syrator.Foundation;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	[DataContract]
	public class Panel : NamedSettingsObject
	{
		private Color _backgroundColor;
		/// <summary>
		/// Nullable, so it is written as a nullable byte and may be absent.
		/// </summary>
		private BackgroundImageDisplayMode? _backgroundImageDisplayMode;
		private Color _borderColor;
		/// <summary>
		/// Nullable like the image display mode and stored the same way.
		/// </summary>
		private BorderType? _borderType;
		private FontInfo _font;
		private short _height;
		private bool _inheritBackgroundFromScreen;
		private short _left;
		/// <summary>
		/// The attribute sits on the title field, which is the only reference field written with
		/// the string-null call.
		/// </summary>
		[SerializeNull]
		private string _title;
		private Color _titleColor;
		private short _top;
		private PanelType _type;
		private short _width;

		#region Properties

		[DataMember]
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set { SetProperty(ref _backgroundColor, value, "BackgroundColor"); }
		}

		[DataMember]
		public BackgroundImageDisplayMode? BackgroundImageDisplayMode
		{
			get { return _backgroundImageDisplayMode; }
			set { SetProperty(ref _backgroundImageDisplayMode, value, "BackgroundImageDisplayMode"); }
		}

		[DataMember]
		public Color BorderColor
		{
			get { return _borderColor; }
			set { SetProperty(ref _borderColor, value, "BorderColor"); }
		}

		[DataMember]
		public BorderType? BorderType
		{
			get { return _borderType; }
			set { SetProperty(ref _borderType, value, "BorderType"); }
		}

		/// <summary>
		/// An auto-property outside the SetProperty pattern; Read replaces the whole list rather
		/// than filling the existing one.
		/// </summary>
		[DataMember]
		public List<PanelControl> Controls { get; set; }

		[DataMember]
		public FontInfo Font
		{
			get { return _font; }
			set { SetProperty(ref _font, value, "Font"); }
		}

		[DataMember]
		public short Height
		{
			get { return _height; }
			set { SetProperty(ref _height, value, "Height"); }
		}

		[DataMember]
		public bool InheritBackgroundFromScreen
		{
			get { return _inheritBackgroundFromScreen; }
			set { SetProperty(ref _inheritBackgroundFromScreen, value, "InheritBackgroundFromScreen"); }
		}

		[DataMember]
		public short Left
		{
			get { return _left; }
			set { SetProperty(ref _left, value, "Left"); }
		}

		[DataMember]
		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value, "Title"); }
		}

		[DataMember]
		public Color TitleColor
		{
			get { return _titleColor; }
			set { SetProperty(ref _titleColor, value, "TitleColor"); }
		}

		[DataMember]
		public short Top
		{
			get { return _top; }
			set { SetProperty(ref _top, value, "Top"); }
		}

		[DataMember]
		public PanelType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value, "Type"); }
		}

		[DataMember]
		public short Width
		{
			get { return _width; }
			set { SetProperty(ref _width, value, "Width"); }
		}

		#endregion

		/// <summary>
		/// Panel starts with new color and font instances and an empty control list, so Write can
		/// count and iterate Controls on a freshly created panel.
		/// </summary>
		public Panel()
		{
			BackgroundColor = new Color();
			BorderColor = new Color();
			Controls = new List<PanelControl>();
			Font = new FontInfo();
			TitleColor = new Color();
		}

		/// <summary>
		/// Fields are assigned directly, bypassing SetProperty. The order must match Write: base
		/// data, the panel fields, then the control count and tagged controls.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_backgroundColor = reader.ReadObject<Color>();
			// A null byte becomes a null enum through the nullable cast; any other byte is cast
			// without a range check.
			_backgroundImageDisplayMode = (BackgroundImageDisplayMode?)reader.ReadByteNull();
			_borderColor = reader.ReadObject<Color>();
			_borderType = (BorderType?)reader.ReadByteNull();
			_font = reader.ReadObject<FontInfo>();
			// Position and size are 16-bit, so each lies between -32768 and 32767.
			_height = reader.ReadInt16();
			_inheritBackgroundFromScreen = reader.ReadBoolean();
			_left = reader.ReadInt16();
			_title = reader.ReadStringNull();
			_titleColor = reader.ReadObject<Color>();
			_top = reader.ReadInt16();
			_type = (PanelType)reader.ReadByte();
			_width = reader.ReadInt16();

			// The count comes first so the list can be sized before its items are read; a count of
			// zero leaves Controls empty.
			int count = reader.ReadInt32();
			Controls = new List<PanelControl>(count);
			for (int i = 0; i < count; ++i)
			{
				PanelControl item;
				// Each tag picks the class to read; the numbers must equal those in Write. For
				// example, a list with a NumericPad then a LaneControl is stored as count 2, tag
				// 15 and the pad, tag 9 and the lane control.
				switch(reader.ReadByte())
				{
					case 0:
						item = reader.ReadObject<Button>();
						break;
					case 1:
						item = reader.ReadObject<Clock>();
						break;
					case 2:
						item = reader.ReadObject<GroupDecoration>();
						break;
					case 3:
						item = reader.ReadObject<ImageControl>();
						break;
					case 4:
						item = reader.ReadObject<ItemGroupItemList>();
						break;
					case 5:
						item = reader.ReadObject<KeyIngredientSummaryControl>();
						break;
					// Tags 6 and 7 are not mapped here and fall to the default branch.
					case 8:
						item = reader.ReadObject<LabelControl>();
						break;
					case 9:
						item = reader.ReadObject<LaneControl>();
						break;
					case 10:
						item = reader.ReadObject<MenuCategoryList>();
						break;
					case 11:
						item = reader.ReadObject<MenuItemList>();
						break;
					case 12:
						item = reader.ReadObject<ModifierGroupItemList>();
						break;
					case 13:
						item = reader.ReadObject<ModifierGroupList>();
						break;
					case 14:
						item = reader.ReadObject<ModifierOrderList>();
						break;
					case 15:
						item = reader.ReadObject<NumericPad>();
						break;
					case 16:
						item = reader.ReadObject<PartyList>();
						break;
					case 17:
						item = reader.ReadObject<PivotSeatControl>();
						break;
					case 18:
						item = reader.ReadObject<Separator>();
						break;
					case 19:
						item = reader.ReadObject<StandardOrderList>();
						break;
					case 20:
						item = reader.ReadObject<TableControl>();
						break;
					case 21:
						item = reader.ReadObject<TenderControl>();
						break;
					case 22:
						item = reader.ReadObject<TippablePaymentsControl>();
						break;
					case 23:
						item = reader.ReadObject<WaitList>();
						break;
					case 24:
						item = reader.ReadObject<LanePreview>();
						break;
					// Tag 35 follows 24 directly; values 25 to 34 have no case and reach the
					// default branch.
					case 35:
						item = reader.ReadObject<RefundablePaymentsControl>();
						break;
					// Any unmapped tag stops reading with InvalidDerivedTypeException instead of
					// guessing a type.
					default:
						throw new InvalidDerivedTypeException();
				}

				Controls.Add(item);
			}
		}

		/// <summary>
		/// Mirrors Read: base data, the panel fields in the same order, then the count and one tag
		/// plus object per control.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteObject(_backgroundColor);
			// The nullable enum is written as a nullable byte so Read can restore null.
			writer.WriteByteNull((byte?)_backgroundImageDisplayMode);
			writer.WriteObject(_borderColor);
			writer.WriteByteNull((byte?)_borderType);
			writer.WriteObject(_font);
			writer.WriteInt16(_height);
			writer.WriteBoolean(_inheritBackgroundFromScreen);
			writer.WriteInt16(_left);
			writer.WriteStringNull(_title);
			writer.WriteObject(_titleColor);
			writer.WriteInt16(_top);
			writer.WriteByte((byte)_type);
			writer.WriteInt16(_width);

			// The count must precede the items because Read uses it to know how many tag and
			// object pairs follow.
			writer.WriteInt32(Controls.Count);
			foreach (var item in Controls)
			{
				// Because is also matches subclasses, the first matching branch decides the tag; a
				// class deriving from one tested earlier would receive that earlier tag and be
				// read back as the earlier class, so a branch for such a class must come before
				// its base class.
				if (item is Button)
				{
					writer.WriteByte(0);
				}
				else if (item is Clock)
				{
					writer.WriteByte(1);
				}
				else if (item is GroupDecoration)
				{
					writer.WriteByte(2);
				}
				else if (item is ImageControl)
				{
					writer.WriteByte(3);
				}
				else if (item is ItemGroupItemList)
				{
					writer.WriteByte(4);
				}
				else if (item is KeyIngredientSummaryControl)
				{
					writer.WriteByte(5);
				}
				else if (item is LabelControl)
				{
					writer.WriteByte(8);
				}
				else if (item is LaneControl)
				{
					writer.WriteByte(9);
				}
				else if (item is MenuCategoryList)
				{
					writer.WriteByte(10);
				}
				else if (item is MenuItemList)
				{
					writer.WriteByte(11);
				}
				else if (item is ModifierGroupItemList)
				{
					writer.WriteByte(12);
				}
				else if (item is ModifierGroupList)
				{
					writer.WriteByte(13);
				}
				else if (item is ModifierOrderList)
				{
					writer.WriteByte(14);
				}
				else if (item is NumericPad)
				{
					writer.WriteByte(15);
				}
				else if (item is PartyList)
				{
					writer.WriteByte(16);
				}
				else if (item is PivotSeatControl)
				{
					writer.WriteByte(17);
				}
				else if (item is Separator)
				{
					writer.WriteByte(18);
				}
				else if (item is StandardOrderList)
				{
					writer.WriteByte(19);
				}
				else if (item is TableControl)
				{
					writer.WriteByte(20);
				}
				else if (item is TenderControl)
				{
					writer.WriteByte(21);
				}
				else if (item is TippablePaymentsControl)
				{
					writer.WriteByte(22);
				}
				else if (item is WaitList)
				{
					writer.WriteByte(23);
				}
				else if (item is LanePreview)
				{
					writer.WriteByte(24);
				}
				else if (item is RefundablePaymentsControl)
				{
					writer.WriteByte(35);
				}
				else
				{
					throw new InvalidDerivedTypeException();
				}

				// The object follows its tag, which is the order Read consumes them in.
				writer.WriteObject(item);
			}
		}
	}
}
