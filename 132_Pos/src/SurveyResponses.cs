using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
	/// <summary>
	/// Represents a list of survey responses.
	/// </summary>
	[Serializable]
	public class SurveyResponses : Dictionary<Guid, SurveyResponse>, ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyResponses"/> class.
		/// </summary>
		public SurveyResponses()
		{ }
		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyResponses"/> class.
		/// </summary>
		public SurveyResponses(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		#region ISerializable Members
		void ISerialize.Read(IReader reader)
		{
			int numSurveyResponses = reader.ReadInt32();
			for (int i = 0; i < numSurveyResponses; i++)
			{
				Guid id = reader.ReadGuid();
				SurveyResponse surveyResponse = reader.ReadObject<SurveyResponse>();
				// A duplicate response id in the stream makes Add throw.
				Add(id, surveyResponse);
			}
		}
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (KeyValuePair<Guid, SurveyResponse> kvp in this)
			{
				Guid id = kvp.Key;
				// Each response's key is written before its object, so Read takes the id first.
				writer.WriteGuid(id);
				SurveyResponse surveyResponse = kvp.Value;
				writer.WriteObject(surveyResponse);
			}
		}
		#endregion

		#region IXmlSerializable Members
		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Responses have no XML form; either direction of XML serialization throws.
			throw new NotSupportedException();
		}
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
