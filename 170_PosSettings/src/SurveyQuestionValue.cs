using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One answer a survey question offers.
	/// </summary>
	[DataContract]
	public class SurveyQuestionValue : KeyedSettingsObject
	{
		private bool _allowInput;
		private short _position;
		private string _value;

		[DataMember]
		public bool AllowInput
		{
			get { return _allowInput; }
			set { SetProperty(ref _allowInput, value); }
		}

		[DataMember]
		public short Position
		{
			get { return _position; }
			set { SetProperty(ref _position, value); }
		}

		[DataMember]
		public string Value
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
			_allowInput = reader.ReadBoolean();
			_position = reader.ReadInt16();
			_value = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_allowInput);
			writer.WriteInt16(_position);
			writer.WriteStringNull(_value);
		}
	}
}
