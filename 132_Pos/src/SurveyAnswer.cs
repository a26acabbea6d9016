using System;

using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
	/// <summary>
	/// Represents a <see cref="SurveyAnswer"/> entity.
	/// Contains the information about a <see cref="SurveyAnswer"/> configuration.
	/// </summary>
	[XmlSerializeIgnore]
	[Serializable]
	public class SurveyAnswer : ISerialize
	{
		#region Serialized Properties
		/// <summary>
		/// Gets or sets the answer.
		/// </summary>
		[SerializeNull]
		public string Answer { get; set; }
		/// <summary>
		/// Gets or sets the ID of the question this answer corresponds to.
		/// </summary>
		public int QuestionId { get; set; }
		#endregion

		#region ISerialize Members
		/// <summary>
		/// Answer may be null; the null-aware read and write keep null distinct from an empty
		/// string.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Answer = reader.ReadStringNull();
			QuestionId = reader.ReadInt32();
		}
		void ISerialize.Write(IWriter writer)
		{
			// This pairs with ReadStringNull above; a plain WriteString would not round-trip a
			// null answer.
			writer.WriteStringNull(Answer);
			writer.WriteInt32(QuestionId);
		}
		#endregion
	}
}
