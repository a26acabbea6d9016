using System;

using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
	/// <summary>
	/// Represents a <see cref="Survey"/> entity.
	/// Contains the information about a unique <see cref="Survey"/> configuration.
	/// </summary>
	[Serializable]
	public class Survey : SettingsObjectBase
	{
		/// <summary>
		/// Gets or sets whether a survey is active.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool Active { get; set; }
		/// <summary>
		/// Gets or sets if a customer is required to complete a survey.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool CustomerRequired { get; set; }
		/// <summary>
		/// Gets or sets if an order is required to complete a survey.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool OrderRequired { get; set; }
		/// <summary>
		/// Gets or sets if paging is enabled.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool PagingEnabled { get; set; }
		/// <summary>
		/// Gets or sets the Title.
		/// </summary>
		[SerializeNull]
		public string Title { get; set; }
		/// <summary>
		/// Gets or sets instruction text.
		/// </summary>
		[SerializeNull]
		public string InstructionText { get; set; }
		/// <summary>
		/// Gets or sets the text to display when survey is completed.
		/// </summary>
		[SerializeNull]
		public string CompletedText { get; set; }
		/// <summary>
		/// Gets or sets if survey has an end date.
		/// </summary>
		[XmlSerializeDate]
		[XmlSerializeDefault("DateTime.MinValue")]
		public DateTime EndDate { get; set; }
		/// <summary>
		/// Gets or sets if survey range is enforced.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool EnforceDateRange { get; set; }
		/// <summary>
		/// Gets or sets the reward id.
		/// </summary>
		[XmlSerializeDefault("0")]
		public int RewardId { get; set; }
		/// <summary>
		/// Gets or sets the publiec key.
		/// </summary>
		public string PublicKey { get; set; }
		/// <summary>
		/// Gets or sets the survey questions.
		/// </summary>
		public SurveySurveyQuestions Questions { get; set; }
		/// <summary>
		/// Gets or sets if survey has a start date.
		/// </summary>
		[XmlSerializeDate]
		[XmlSerializeDefault("DateTime.MinValue")]
		public DateTime StartDate { get; set; }
		/// <summary>
		/// Gets or sets if number of days until expriation is enforced.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool EnforceDaysAfterOrderToComplete { get; set; }
		/// <summary>
		/// Gets or sets the number of days customer has to finish survey.
		/// </summary>
		[XmlSerializeDefault("0")]
		public int DaysAfterOrderToComplete { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="Survey"/> class.
		/// </summary>
		public Survey()
		{

			// Questions starts as an empty collection so a new survey can be written without a
			// null check.
			Questions = new SurveySurveyQuestions();
		}

		#region ISerializable Members
		/// <summary>
		/// Reads the Survey from the BinaryReader.
		/// </summary>
		protected override void Read(IReader reader)
		{
			// The base fields are read first, then this class's fields in the same order Write
			// uses.
			base.Read(reader);

			Active = reader.ReadBoolean();
			CustomerRequired = reader.ReadBoolean();
			OrderRequired = reader.ReadBoolean();
			PagingEnabled = reader.ReadBoolean();
			Title = reader.ReadStringNull();
			InstructionText = reader.ReadStringNull();
			CompletedText = reader.ReadStringNull();
			// EndDate is read before StartDate, and Write keeps that order; placing them by name
			// would shift the stream.
			EndDate = reader.ReadDateTime();
			EnforceDateRange = reader.ReadBoolean();
			RewardId = reader.ReadInt32();
			// PublicKey uses the plain string read, unlike the title and texts, which are
			// null-aware.
			PublicKey = reader.ReadString();
			Questions = reader.ReadObject<SurveySurveyQuestions>();
			StartDate = reader.ReadDateTime();
			EnforceDaysAfterOrderToComplete = reader.ReadBoolean();
			// DaysAfterOrderToComplete is the last field in the stream, so new fields must be
			// appended on both sides.
			DaysAfterOrderToComplete = reader.ReadInt32();
		}
		/// <summary>
		/// Writes the Survey to the BinaryWriter.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			// This writes in the order Read consumes: flags, texts, end date, range flag, reward,
			// key, questions, start date, day limit.
			base.Write(writer);

			writer.WriteBoolean(Active);
			writer.WriteBoolean(CustomerRequired);
			writer.WriteBoolean(OrderRequired);
			writer.WriteBoolean(PagingEnabled);
			writer.WriteStringNull(Title);
			writer.WriteStringNull(InstructionText);
			writer.WriteStringNull(CompletedText);
			writer.WriteDateTime(EndDate);
			writer.WriteBoolean(EnforceDateRange);
			writer.WriteInt32(RewardId);
			writer.WriteString(PublicKey);
			writer.WriteObject(Questions);
			writer.WriteDateTime(StartDate);
			writer.WriteBoolean(EnforceDaysAfterOrderToComplete);
			writer.WriteInt32(DaysAfterOrderToComplete);
		}
		/// <summary>
		/// Reads the Survey from the XmlReader.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			// Active and CustomerRequired default to true when absent, so an omitted element means
			// enabled.
			Active = reader.ReadBoolean("Active", true);
			CustomerRequired = reader.ReadBoolean("CustomerRequired", true);
			OrderRequired = reader.ReadBoolean("OrderRequired", false);
			PagingEnabled = reader.ReadBoolean("PagingEnabled", false);
			Title = reader.ReadString("Title", Title);
			InstructionText = reader.ReadString("InstructionText", InstructionText);
			CompletedText = reader.ReadString("CompletedText", CompletedText);
			// A missing date element loads as DateTime.MinValue, which is also the default the
			// writer omits.
			EndDate = reader.ReadDate("EndDate", DateTime.MinValue);
			EnforceDateRange = reader.ReadBoolean("EnforceDateRange", false);
			RewardId = reader.ReadInt32("RewardId", 0);
			PublicKey = reader.ReadString("PublicKey", PublicKey);
			// A missing Questions element keeps the empty collection from the constructor.
			Questions = reader.ReadObjectList<SurveySurveyQuestions, SurveySurveyQuestion>("Questions", "Question", Questions);
			StartDate = reader.ReadDate("StartDate", DateTime.MinValue);
			EnforceDaysAfterOrderToComplete = reader.ReadBoolean("EnforceDaysAfterOrderToComplete", false);
			DaysAfterOrderToComplete = reader.ReadInt32("DaysAfterOrderToComplete", 0);
		}
		/// <summary>
		/// Writes the Survey to the XmlWriter.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			// The defaults passed here must match those in Read, or omitted elements would load
			// with the wrong value.
			writer.WriteBoolean("Active", Active, true);
			writer.WriteBoolean("CustomerRequired", CustomerRequired, true);
			writer.WriteBoolean("OrderRequired", OrderRequired, false);
			writer.WriteBoolean("PagingEnabled", PagingEnabled, false);
			writer.WriteString("Title", Title);
			writer.WriteString("InstructionText", InstructionText);
			writer.WriteString("CompletedText", CompletedText);
			// An end date of DateTime.MinValue is left out of the XML and comes back as
			// DateTime.MinValue.
			writer.WriteDate("EndDate", EndDate, DateTime.MinValue);
			writer.WriteBoolean("EnforceDateRange", EnforceDateRange, false);
			writer.WriteInt32("RewardId", RewardId, 0);
			writer.WriteString("PublicKey", PublicKey);
			writer.WriteObjectList("Questions", "Question", Questions);
			writer.WriteDate("StartDate", StartDate, DateTime.MinValue);
			writer.WriteBoolean("EnforceDaysAfterOrderToComplete", EnforceDaysAfterOrderToComplete, false);
			writer.WriteInt32("DaysAfterOrderToComplete", DaysAfterOrderToComplete, 0);
		}
		#endregion
	}
}
