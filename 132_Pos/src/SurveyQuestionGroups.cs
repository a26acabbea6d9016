/*
 * Holds survey question groups keyed by an int id and moves them through two formats: a binary
 * stream, where the key is written before each group, and XML, where the key is taken back from
 * each group's Id. The binary read must see exactly the layout the binary write produces: a count,
 * then one id and one group per entry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
    /// <summary>
    /// Represents a list of <see cref="SurveyQuestionGroup"/>.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class SurveyQuestionGroups : Dictionary<int, SurveyQuestionGroup>, ISerialize, IXmlSerialize
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyQuestionGroups"/> class.
        /// </summary>
        public SurveyQuestionGroups() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyQuestionGroups"/> class.
        /// </summary>
        public SurveyQuestionGroups(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Adds to whatever is already in the dictionary; a repeated id, whether in the stream or
        /// matching an existing entry, makes Add throw and stops the read.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int numSurveyQuestionGroups = reader.ReadInt32();
            for (int i = 0; i < numSurveyQuestionGroups; i++)
            {
                int id = reader.ReadInt32();
                SurveyQuestionGroup surveyQuestionGroup = reader.ReadObject<SurveyQuestionGroup>();
                Add(id, surveyQuestionGroup);
            }
        }
        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so the reader knows how many id/group pairs follow; entries are
            // written in the dictionary's enumeration order.
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, SurveyQuestionGroup> kvp in this)
            {
                int id = kvp.Key;
                writer.WriteInt32(id);
                SurveyQuestionGroup surveyQuestionGroup = kvp.Value;
                writer.WriteObject(surveyQuestionGroup);
            }
        }
        #endregion

        #region IXmlSerializable Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("SurveyQuestionGroup", k => k.Id, this);
        }
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("SurveyQuestionGroup", this);
        }
        #endregion
    }
}
