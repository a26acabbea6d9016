using System;

using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
	/// <summary>
	/// Represents a customer's response to a survey.
	/// </summary>
	[XmlSerializeIgnore]
	[Serializable]
	public class SurveyResponse : ISerialize
	{
		/// <summary>
		/// Gets or sets the answers.
		/// </summary>
		public SurveyAnswers Answers { get; set; }
		/// <summary>
		/// Gets or sets the customer ID for this response.
		/// </summary>
		public Guid CustomerId { get; set; }
		/// <summary>
		/// Gets or sets the ID of this response.
		/// </summary>
		public Guid Id { get; set; }
		/// <summary>
		/// Gets or sets the location Id for this response.
		/// </summary>
		public Guid LocationId { get; set; }
		/// <summary>
		/// Gets or sets the order number for this response.
		/// </summary>
		public long OrderId { get; set; }
		/// <summary>
		/// Gets or sets the id of the survey this answer refers to.
		/// </summary>
		public int SurveyId { get; set; }
		/// <summary>
		/// Gets or sets the id of the rewards this answer refers to.
		/// </summary>
		public int RewardId { get; set; }
		/// <summary>
		/// Gets or sets the time of this response.
		/// </summary>
		public DateTime Time { get; set; }
		/// <summary>
		/// Gets or sets if survey is complete.
		/// </summary>
		public bool Complete { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyResponse"/> class.
		/// </summary>
		public SurveyResponse()
		{
			// Answers starts empty so that a new response can be written right away.
			Answers = new SurveyAnswers();
		}

		#region ISerializable Members
		void ISerialize.Read(IReader reader)
		{
			// Answers come first in the stream; moving them changes where every later field is
			// read.
			Answers = reader.ReadObject<SurveyAnswers>();
			CustomerId = reader.ReadGuid();
			Id = reader.ReadGuid();
			LocationId = reader.ReadGuid();
			OrderId = reader.ReadInt64();
			SurveyId = reader.ReadInt32();
			RewardId = reader.ReadInt32();
			Time = reader.ReadDateTime();
			// Field order is answers, the three Guids, order, survey, reward, time, completion;
			// Write must keep it.
			Complete = reader.ReadBoolean();
		}
		void ISerialize.Write(IWriter writer)
		{
			// Each write here mirrors a line of Read in the same position.
			writer.WriteObject(Answers);
			writer.WriteGuid(CustomerId);
			writer.WriteGuid(Id);
			writer.WriteGuid(LocationId);
			writer.WriteInt64(OrderId);
			writer.WriteInt32(SurveyId);
			writer.WriteInt32(RewardId);
			writer.WriteDateTime(Time);
			writer.WriteBoolean(Complete);
		}
		#endregion
	}
}
