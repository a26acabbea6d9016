/*
 * Defines a keyed button with background and font colours, a name and a rank, each set through
 * SetProperty. Read and Write stream them after the keyed base fields in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A vehicle colour button.
	/// </summary>
	[DataContract]
	public class VehicleColorButton : KeyedSettingsObject
	{
		private Color _backgroundColor;
		private Color _fontColor;
		private string _name;
		private int _rank;

		[DataMember]
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set { SetProperty(ref _backgroundColor, value); }
		}

		[DataMember]
		public Color FontColor
		{
			get { return _fontColor; }
			set { SetProperty(ref _fontColor, value); }
		}

		[DataMember]
		public string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, value); }
		}

		[DataMember]
		public int Rank
		{
			get { return _rank; }
			set { SetProperty(ref _rank, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The colours and the name use the Null variants on both sides. Each read must use the
			// same variant and type as its write, or the fields after it will not line up.
			_backgroundColor = reader.ReadObjectNull<Color>();
			_fontColor = reader.ReadObjectNull<Color>();
			_name = reader.ReadStringNull();
			// Rank is read last, because Write sends it last.
			_rank = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectNull(_backgroundColor);
			writer.WriteObjectNull(_fontColor);
			writer.WriteStringNull(_name);
			writer.WriteInt32(_rank);
		}
	}
}
