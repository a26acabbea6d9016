using System;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Represents a <see cref="SurveyQuestionValue"/> entity.
    /// Contains the information about a unique <see cref="SurveyQuestionValue"/> configuration.
    /// </summary>
    [Serializable]
    public class SurveyQuestionValue : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        /// <summary>
        /// Gets or sets the unique identifier for this value.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [SerializeNull]
        public string Value { get; set; }
        /// <summary>
        /// Gets or sets allow input.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool AllowInput { get; set; }
        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        public short Position { get; set; }
        #region IClonable Members
        /// <summary>
        /// Performs a deep copy of this <see cref="SurveyQuestionValue"/>. This method uses binary serialization so that the original object's references are not carried over to the new object.
        /// If any changes are made to the new version, the original will not be affected.
        /// </summary>
        public SurveyQuestionValue Clone()
        {
            // Because the copy is made through the binary format, every field must appear in both
            // binary Read and Write to survive it.
            return BinarySerializer.Clone<SurveyQuestionValue>(this);
        }
        #endregion
        #region ISerializable Members
        /// <summary>
        /// Reads the SurveyQuestionValue from the reader.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            // Value may be null and is read with the null-aware call to match WriteStringNull.
            Value = reader.ReadStringNull();
            AllowInput = reader.ReadBoolean();
            // Position is a 16-bit value here, while the rating scale value uses a byte, so the
            // two formats are not interchangeable.
            Position = reader.ReadInt16();
        }
        /// <summary>
        /// Writes the SurveyQuestionValue to the writer.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteStringNull(Value);
            writer.WriteBoolean(AllowInput);
            // The field order Id, Value, AllowInput, Position must match Read exactly.
            writer.WriteInt16(Position);
        }
        /// <summary>
        /// Reads the SurveyQuestionValue from the reader.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            Value = reader.ReadString("Value", Value);
            // A missing AllowInput element loads as false, the same default the writer omits.
            AllowInput = reader.ReadBoolean("AllowInput", false);
            Position = reader.ReadInt16("Position", Position);
        }
        /// <summary>
        /// Writes the SurveyQuestionValue to the writer.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteString("Value", Value);
            // The default false must match Read, or omitted elements would load wrong.
            writer.WriteBoolean("AllowInput", AllowInput, false);
            writer.WriteInt16("Position", Position);
        }
        #endregion
    }
}
