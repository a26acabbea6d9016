using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One question of a survey and its position.
	/// </summary>
	[DataContract]
	public class SurveySurveyQuestion : KeyedSettingsObject
	{
		private short _position;
		private int _surveyQuestionId;

		[DataMember]
		public short Position
		{
			get { return _position; }
			set { SetProperty(ref _position, value); }
		}

		[DataMember]
		public int SurveyQuestionId
		{
			get { return _surveyQuestionId; }
			set { SetProperty(ref _surveyQuestionId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_position = reader.ReadInt16();
			_surveyQuestionId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt16(_position);
			writer.WriteInt32(_surveyQuestionId);
		}
	}
}
