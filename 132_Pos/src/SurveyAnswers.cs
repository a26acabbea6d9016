using System;
using System.Collections.Generic;

using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
	/// <summary>
	/// Represents a list of <see cref="SurveyAnswers"/>.
	/// </summary>
	[Serializable]
	public class SurveyAnswers : List<SurveyAnswer>, ISerialize
	{
		#region ISerialize Members
		/// <summary>
		/// Reads the SurveyAnswer from the reader.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			// Read number of SurveyAnswers
			int numSurveyAnswers = reader.ReadInt32();
			// The stored count sizes the list before the answers are read in order.
			Capacity = numSurveyAnswers;
			for (int i = 0; i < numSurveyAnswers; i++)
				Add(reader.ReadObject<SurveyAnswer>());
		}

		/// <summary>
		/// Writes the SurveyAnswer to the writer.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			// Write number of SurveyAnswers
			writer.WriteInt32(Count);
			// Answers are written in list order, and Read restores that same order.
			foreach (SurveyAnswer surveyAnswer in this)
				writer.WriteObject(surveyAnswer);
		}
		#endregion
	}
}
