/*
 * Places a dining table on a floor-plan panel, with a fill color, a seat color, a rotation and the
 * id of the table it shows. The base receives the control type and the font and text-color
 * options, combined as flags with bitwise OR.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A dining table drawn on a floor-plan panel.
	/// </summary>
	[DataContract]
	public class TableControl : PanelControl
	{
		Color _color;
		/// <summary>
		/// Rotation is a short with no range kept here, so any value from -32768 to 32767 is stored
		/// and streamed.
		/// </summary>
		short _rotation;
		Color _seatColor;
		int _tableId;

		[DataMember]
		public Color Color
		{
			get { return _color; }
			set { SetProperty(ref _color, value); }
		}

		[DataMember]
		public short Rotation
		{
			get { return _rotation; }
			set { SetProperty(ref _rotation, value); }
		}

		[DataMember]
		public Color SeatColor
		{
			get { return _seatColor; }
			set { SetProperty(ref _seatColor, value); }
		}

		[DataMember]
		public int TableId
		{
			get { return _tableId; }
			set { SetProperty(ref _tableId, value); }
		}

		public TableControl() : base(PanelControlType.TableControl, PanelControlOptions.HasFont | PanelControlOptions.HasTextColor)
		{
			// Both colors start as fresh Color instances. Read replaces them with what
			// ReadObjectNull returns.
			_color = new Color();
			_seatColor = new Color();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_color = reader.ReadObjectNull<Color>();
			_rotation = reader.ReadInt16();
			_seatColor = reader.ReadObjectNull<Color>();
			_tableId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectNull(_color);
			writer.WriteInt16(_rotation);
			writer.WriteObjectNull(_seatColor);
			writer.WriteInt32(_tableId);
		}
	}
}
