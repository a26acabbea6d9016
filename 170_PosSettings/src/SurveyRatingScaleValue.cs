using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One step of a rating scale.
	/// </summary>
	[DataContract]
	public class SurveyRatingScaleValue : KeyedSettingsObject
	{
		private string _display;
		private byte _position;
		private byte _value;

		[DataMember]
		public string Display
		{
			get { return _display; }
			set { SetProperty(ref _display, value); }
		}

		[DataMember]
		public byte Position
		{
			get { return _position; }
			set { SetProperty(ref _position, value); }
		}

		[DataMember]
		public byte Value
		{
			get { return _value; }
			set { SetProperty(ref _value, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_display = reader.ReadStringNull();
			_position = reader.ReadByte();
			_value = reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_display);
			writer.WriteByte(_position);
			writer.WriteByte(_value);
		}
	}
}
