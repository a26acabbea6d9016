using System;

using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Represents a <see cref="SurveyRatingScaleValue"/> entity.
    /// Contains the information about a unique <see cref="SurveyRatingScaleValue"/> configuration.
    /// </summary>
    [Serializable]
    public class SurveyRatingScaleValue : ISerialize, IXmlSerialize, IUniqueKeyInt32
    {
        /// <summary>
        /// Gets or sets the unique identifier for this value.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the value description.
        /// </summary>
        public string Display { get; set; }
        /// <summary>
        /// Gets or sets the numeric value for this rating.
        /// </summary>
        [XmlSerializeDefault("1")]
        public byte Value { get; set; }
        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        public byte Position { get; set; }
        /// <summary>
        /// Performs a deep copy of this <see cref="SurveyRatingScaleValue"/>. This method uses binary serialization so that the original object's references are not carried over to the new object.
        /// If any changes are made to the new version, the original will not be affected.
        /// </summary>
        public SurveyRatingScaleValue Clone()
        {
            // Cloning goes through the binary format, so a property left out of Read or Write here
            // is silently lost in the copy.
            return BinarySerializer.Clone<SurveyRatingScaleValue>(this);
        }
        /// <summary>
        /// Reads the SurveyRatingScaleValue from the reader.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // Fields are read in exactly the order Write emits them; the binary stream carries no
            // field names, so both methods must change together.
            Id = reader.ReadInt32();
            Display = reader.ReadString();
            Value = reader.ReadByte();
            Position = reader.ReadByte();
        }
        /// <summary>
        /// Writes the SurveyRatingScaleValue to the writer.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteString(Display);
            writer.WriteByte(Value);
            writer.WriteByte(Position);
        }
        /// <summary>
        /// Reads the SurveyRatingScaleValue from the reader.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            Display = reader.ReadString("Display", Display);
            // A missing Value element loads as 1, matching the default the writer omits and the
            // XmlSerializeDefault attribute.
            Value = reader.ReadByte("Value", 1);
            Position = reader.ReadByte("Position", Position);
        }
        /// <summary>
        /// Writes the SurveyRatingScaleValue to the writer.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteString("Display", Display);
            // The last argument is the default, so keep it equal to the 1 that Read falls back to.
            writer.WriteByte("Value", Value, 1);
            writer.WriteByte("Position", Position);
        }
    }
}
