/*
 * Stores surveys keyed by int id, lets a caller find a survey by its public key, and reads and
 * writes the set in binary as a count and id/survey pairs or in XML keyed by each survey's Id.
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
    /// Represents a list of <see cref="Survey"/>.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Surveys : Dictionary<int, Survey>, ISerialize, IXmlSerialize
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Surveys"/> class.
        /// </summary>
        public Surveys() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Surveys"/> class.
        /// </summary>
        public Surveys(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
        #endregion

		/// <summary>
		/// Returns the survey with the specified public key.
		/// </summary>
		public Survey GetByPublicKey(string publicKey)
        {
            // A null or empty key returns null at once, so no survey with an empty public key can
            // be found this way.
            if (string.IsNullOrEmpty(publicKey))
                return null;

            // Deleted surveys are skipped and case is ignored with an ordinal compare, so "abc"
            // matches "ABC"; if several match, the first in the dictionary's enumeration order
            // wins, and with none the result is null.
            return Values.FirstOrDefault(i => !i.IsDeleted && string.Compare(i.PublicKey, publicKey, StringComparison.OrdinalIgnoreCase) == 0);
        }

        #region ISerialize Members
        void ISerialize.Read(IReader reader)
        {
            int numSurveys = reader.ReadInt32();
            for (int i = 0; i < numSurveys; i++)
            {
                int id = reader.ReadInt32();
                Survey survey = reader.ReadObject<Survey>();
                // A repeated id makes Add throw, so the stream must hold each key once.
                Add(id, survey);
            }
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, Survey> kvp in this)
            {
                int id = kvp.Key;
                writer.WriteInt32(id);
                Survey survey = kvp.Value;
                writer.WriteObject(survey);
            }
        }
        #endregion
        #region IXmlSerializable Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("Survey", k => k.Id, this);
        }
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Survey", this);
        }
        #endregion
    }
}
