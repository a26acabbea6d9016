using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
    /// <summary>
    /// Represents a list of <see cref="SurveyQuestionValues"/>.
    /// </summary>
    [Serializable]
    public class SurveyQuestionValues : List<SurveyQuestionValue>, ISerialize, IXmlSerialize
    {
        #region ISerialize Members

        /// <summary>
        /// Reads the SurveyQuestionValues from the reader.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // Read number of SurveyQuestionValues
            int numSurveyQuestionValues = reader.ReadInt32();
            // The list is presized from the stored count, then filled in order.
            Capacity = numSurveyQuestionValues;
            for (int i = 0; i < numSurveyQuestionValues; i++)
                Add(reader.ReadObject<SurveyQuestionValue>());
        }

        /// <summary>
        /// Writes the SurveyQuestionValues to the writer.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            // Write number of SurveyQuestionValues
            writer.WriteInt32(Count);
            // The count is written before the items, and Read relies on that prefix.
            foreach (SurveyQuestionValue surveyQuestionValues in this)
                writer.WriteObject(surveyQuestionValues);
        }

        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// Reads the SurveyQuestionValues from the reader.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Items are added to this list as it stands, so existing entries are kept.
            reader.ReadObjectListItems("SurveyQuestionValue", this);
        }

        /// <summary>
        /// Writes the SurveyQuestionValues to the writer.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("SurveyQuestionValue", this);
        }

        #endregion
    }
}
