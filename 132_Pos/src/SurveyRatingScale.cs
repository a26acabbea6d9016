using System;

using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
    /// <summary>
    /// Represents a <see cref="SurveyRatingScale"/> entity.
    /// Contains the information about a unique <see cref="SurveyRatingScale"/> configuration.
    /// </summary>
    [Serializable]
    public class SurveyRatingScale : SettingsObjectBase
    {
        /// <summary>
        /// Gets or sets the values of this rating scale.
        /// </summary>
        public SurveyRatingScaleValues Values { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyRatingScale"/> class.
        /// </summary>
        public SurveyRatingScale()
        {
            // Values starts as an empty list so a new scale can be written without a null check.
            Values = new SurveyRatingScaleValues();
        }

        /// <summary>
        /// Performs a deep copy of this SurveyRatingScale. This method uses binary serialization so that the original object's references are not carried over to the new object. If any changes are made to the new version, the original will not be affected.
        /// </summary>
        public SurveyRatingScale Clone()
        {
            return BinarySerializer.Clone<SurveyRatingScale>(this);
        }

        #region ISerializable Members
        /// <summary>
        /// Reads the SurveyRatingScale from the BinaryReader.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // The base fields come first in both formats, so Read and Write must call the base
            // before their own fields.
            base.Read(reader);

            // This replaces the list built by the constructor with the one read from the stream.
            Values = reader.ReadObject<SurveyRatingScaleValues>();
        }
        /// <summary>
        /// Writes the SurveyRatingScale to the BinaryWriter.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Values);
        }
        /// <summary>
        /// Reads the SurveyRatingScale from the XmlReader.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // The current Values is passed as the fallback, so a missing Values element keeps the
            // empty list from the constructor.
            Values = reader.ReadObjectList<SurveyRatingScaleValues, SurveyRatingScaleValue>("Values", "Value", Values);
        }
        /// <summary>
        /// Writes the SurveyRatingScale to the XmlWriter.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObjectList("Values", "Value", Values);
        }
        #endregion
    }
}
