/*
 * Keeps rating scales keyed by int id, serializes them the same way as the other keyed survey
 * collections, and hands out fresh ids for the values inside the scales. Binary data is a count
 * followed by id/scale pairs; XML entries are rekeyed from each scale's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
    /// <summary>
    /// Represents a list of <see cref="SurveyRatingScale"/>.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class SurveyRatingScales : Dictionary<int, SurveyRatingScale>, ISerialize, IXmlSerialize
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyRatingScales"/> class.
        /// </summary>
        public SurveyRatingScales() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyRatingScales"/> class.
        /// </summary>
        public SurveyRatingScales(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
        #endregion

        /// <summary>
        /// Returns the next SurveyValue id.
        /// </summary>
        public int GetNextValueId()
        {
            // Ids are gathered across every scale, so a new id is unique among all values, not
            // only within one scale; for example, value ids 1 and 2 in one scale and 5 in another
            // give 6.
            var ids = Values.SelectMany(i => i.Values)
                       .Select(i => i.Id)
                       .ToList();

            // With no scales or no values, Max would throw on the empty list, so the count check
            // makes the first id 1.
            int maxId = ids.Count == 0 ? 0 : ids.Max();
            return maxId + 1;
        }

        #region ISerializable Members
        void ISerialize.Read(IReader reader)
        {
            int numSurveyRatingScales = reader.ReadInt32();
            for (int i = 0; i < numSurveyRatingScales; i++)
            {
                int id = reader.ReadInt32();
                SurveyRatingScale surveyRatingScale = reader.ReadObject<SurveyRatingScale>();
                // Add throws if the id is already present, including entries that were there
                // before this read.
                Add(id, surveyRatingScale);
            }
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, SurveyRatingScale> kvp in this)
            {
                int id = kvp.Key;
                writer.WriteInt32(id);
                SurveyRatingScale surveyRatingScale = kvp.Value;
                writer.WriteObject(surveyRatingScale);
            }
        }
        #endregion

        #region IXmlSerializable Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("SurveyRatingScale", k => k.Id, this);
        }
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("SurveyRatingScale", this);
        }
        #endregion
    }
}
