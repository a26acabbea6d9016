using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A rating scale for survey questions.
	/// </summary>
	[DataContract]
	public class SurveyRatingScale : NamedSettingsObject
	{
		private List<SurveyRatingScaleValue> _values = new List<SurveyRatingScaleValue>();

		[DataMember]
		public List<SurveyRatingScaleValue> Values
		{
			get { return _values; }
			set { SetProperty(ref _values, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_values = reader.ReadObjectList<SurveyRatingScaleValue>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList(_values);
		}
	}
}
