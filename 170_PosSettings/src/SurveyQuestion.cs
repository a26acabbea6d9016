/*
 * Describes one survey question: its prompt, requirement and keep-together flags, numeric bounds,
 * validation text, question type, group and rating-scale ids, and its list of values. Read and
 * Write stream these after the base class's fields in one fixed order that both methods must
 * share.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A survey question.
	/// </summary>
	[DataContract]
	public class SurveyQuestion : NamedSettingsObject
	{
		private bool _isRequired;
		private bool _keepTogether;
		/// <summary>
		/// Maximum and Minimum are plain ints with no relation kept between them. Both are streamed
		/// in the same order, maximum first.
		/// </summary>
		private int _maximum;
		private int _minimum;
		private string _prompt;
		private int _surveyQuestionGroupId;
		private int _surveyRatingScaleId;
		/// <summary>
		/// Stored on the wire as a single byte, so only SurveyQuestionType values from 0 to 255
		/// round-trip. In an unchecked context a value of 256 would be written as 0.
		/// </summary>
		private SurveyQuestionType _type;
		private string _validationExpression;
		/// <summary>
		/// Begins empty, so a new question has a usable list before any Read. Read replaces it with
		/// the list the reader returns.
		/// </summary>
		private List<SurveyQuestionValue> _values = new List<SurveyQuestionValue>();

		[DataMember]
		public bool IsRequired
		{
			get { return _isRequired; }
			set { SetProperty(ref _isRequired, value); }
		}

		[DataMember]
		public bool KeepTogether
		{
			get { return _keepTogether; }
			set { SetProperty(ref _keepTogether, value); }
		}

		[DataMember]
		public int Maximum
		{
			get { return _maximum; }
			set { SetProperty(ref _maximum, value); }
		}

		[DataMember]
		public int Minimum
		{
			get { return _minimum; }
			set { SetProperty(ref _minimum, value); }
		}

		[DataMember]
		public string Prompt
		{
			get { return _prompt; }
			set { SetProperty(ref _prompt, value); }
		}

		[DataMember]
		public int SurveyQuestionGroupId
		{
			get { return _surveyQuestionGroupId; }
			set { SetProperty(ref _surveyQuestionGroupId, value); }
		}

		[DataMember]
		public int SurveyRatingScaleId
		{
			get { return _surveyRatingScaleId; }
			set { SetProperty(ref _surveyRatingScaleId, value); }
		}

		[DataMember]
		public SurveyQuestionType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		[DataMember]
		public string ValidationExpression
		{
			get { return _validationExpression; }
			set { SetProperty(ref _validationExpression, value); }
		}

		[DataMember]
		public List<SurveyQuestionValue> Values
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
			_isRequired = reader.ReadBoolean();
			_keepTogether = reader.ReadBoolean();
			_maximum = reader.ReadInt32();
			_minimum = reader.ReadInt32();
			_prompt = reader.ReadStringNull();
			_surveyQuestionGroupId = reader.ReadInt32();
			_surveyRatingScaleId = reader.ReadInt32();
			// The byte read here is cast straight to the enum without a range check, mirroring the
			// byte cast in Write.
			_type = (SurveyQuestionType)reader.ReadByte();
			_validationExpression = reader.ReadStringNull();
			_values = reader.ReadObjectList<SurveyQuestionValue>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_isRequired);
			writer.WriteBoolean(_keepTogether);
			writer.WriteInt32(_maximum);
			writer.WriteInt32(_minimum);
			writer.WriteStringNull(_prompt);
			writer.WriteInt32(_surveyQuestionGroupId);
			writer.WriteInt32(_surveyRatingScaleId);
			writer.WriteByte((byte)_type);
			writer.WriteStringNull(_validationExpression);
			writer.WriteObjectList(_values);
		}
	}
}
