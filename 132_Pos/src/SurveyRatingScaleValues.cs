using System;
using System.Collections.Generic;

using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
    /// <summary>
    /// Represents a list of SurveyRatingScaleValues.
    /// </summary>
    [Serializable]
    public class SurveyRatingScaleValues : List<SurveyRatingScaleValue>, ISerialize, IXmlSerialize
    {
        #region ISerialize Members

        /// <summary>
        /// Reads the SurveyRatingScaleValues from the reader.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // Read number of SurveyRatingScaleValues
            int numSurveyRatingScaleValues = reader.ReadInt32();
            // Presizing from the stored count avoids regrowth while the items are added.
            Capacity = numSurveyRatingScaleValues;
            // A count of zero leaves the list empty; items are appended after anything already in
            // the list.
            for (int i = 0; i < numSurveyRatingScaleValues; i++)
                Add(reader.ReadObject<SurveyRatingScaleValue>());
        }

        /// <summary>
        /// Writes the SurveyRatingScaleValues to the writer.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            // Write number of SurveyRatingScaleValues
            writer.WriteInt32(Count);
            // The count written above must equal the number of objects that follow, or Read goes
            // out of step with the stream.
            foreach (SurveyRatingScaleValue surveyRatingScaleValue in this)
                writer.WriteObject(surveyRatingScaleValue);
        }

        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// Reads the SurveyRatingScaleValues from the reader.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Items are appended to this list as it stands, so loading into a list that is not
            // empty keeps the old entries.
            reader.ReadObjectListItems("SurveyRatingScaleValue", this);
        }

        /// <summary>
        /// Writes the SurveyRatingScaleValues to the writer.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("SurveyRatingScaleValue", this);
        }

        #endregion
    }
}
