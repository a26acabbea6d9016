/*
 * Holds one survey question's settings and copies them to and from a positional binary stream and
 * a named-element XML form. Each pair of overrides calls the base class first, so its fields
 * always come before these.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A question that a survey asks.
    /// </summary>
    [Serializable]
    public class SurveyQuestion : SettingsObjectBase
    {
        /// <summary>
        /// Every default string given to XmlSerializeDefault in this class matches the property's
        /// CLR default, false or 0.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool KeepTogether { get; set; }

        [XmlSerializeDefault("0")]
        public int Maximum { get; set; }

        [XmlSerializeDefault("0")]
        public int Minimum { get; set; }

        public string Prompt { get; set; }

        [XmlSerializeDefault("false")]
        public bool Required { get; set; }

        [XmlSerializeDefault("0")]
        public int SurveyQuestionGroupId { get; set; }

        [XmlSerializeDefault("0")]
        public int SurveyRatingScaleId { get; set; }

        public SurveyQuestionType Type { get; set; }

        public string ValidationExpression { get; set; }

        public SurveyQuestionValues Values { get; set; }

        public SurveyQuestion()
        {
            // Values starts as an empty collection, so a new question never has null Values; a
            // binary read then replaces it with whatever ReadObject returns.
            Values = new SurveyQuestionValues();
        }

        /// <summary>
        /// The binary reads take no names, so they must keep exactly the order and types used by
        /// Write below; swapping two Int32 reads would silently swap their values, and changing a
        /// width would shift every later field.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            KeepTogether = reader.ReadBoolean();
            Maximum = reader.ReadInt32();
            Minimum = reader.ReadInt32();
            Prompt = reader.ReadStringNull();
            Required = reader.ReadBoolean();
            SurveyQuestionGroupId = reader.ReadInt32();
            SurveyRatingScaleId = reader.ReadInt32();
            // Casting the stored int to the enum never throws, so a number with no named member is
            // kept as it is.
            Type = (SurveyQuestionType)reader.ReadInt32();
            ValidationExpression = reader.ReadStringNull();
            Values = reader.ReadObject<SurveyQuestionValues>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(KeepTogether);
            writer.WriteInt32(Maximum);
            writer.WriteInt32(Minimum);
            writer.WriteStringNull(Prompt);
            writer.WriteBoolean(Required);
            writer.WriteInt32(SurveyQuestionGroupId);
            writer.WriteInt32(SurveyRatingScaleId);
            writer.WriteInt32((int)Type);
            writer.WriteStringNull(ValidationExpression);
            writer.WriteObject(Values);
        }

        /// <summary>
        /// Each XML read passes the element name together with the property's current value; for
        /// Values that is the constructor's empty collection or whatever was set before the read.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            KeepTogether = reader.ReadBoolean("KeepTogether", KeepTogether);
            Maximum = reader.ReadInt32("Maximum", Maximum);
            Minimum = reader.ReadInt32("Minimum", Minimum);
            Prompt = reader.ReadString("Prompt", Prompt);
            Required = reader.ReadBoolean("Required", Required);
            SurveyQuestionGroupId = reader.ReadInt32("SurveyQuestionGroupId", SurveyQuestionGroupId);
            SurveyRatingScaleId = reader.ReadInt32("SurveyRatingScaleId", SurveyRatingScaleId);
            Type = reader.ReadEnum("Type", Type);
            ValidationExpression = reader.ReadString("ValidationExpression", ValidationExpression);
            // Values is read as a list of Value elements inside a Values element, the same names
            // WriteObjectList uses below.
            Values = reader.ReadObjectList<SurveyQuestionValues, SurveyQuestionValue>("Values", "Value", Values);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("KeepTogether", KeepTogether);
            writer.WriteInt32("Maximum", Maximum);
            writer.WriteInt32("Minimum", Minimum);
            writer.WriteString("Prompt", Prompt);
            writer.WriteBoolean("Required", Required);
            writer.WriteInt32("SurveyQuestionGroupId", SurveyQuestionGroupId);
            writer.WriteInt32("SurveyRatingScaleId", SurveyRatingScaleId);
            writer.WriteEnum("Type", Type);
            writer.WriteString("ValidationExpression", ValidationExpression);
            writer.WriteObjectList("Values", "Value", Values);
        }
    }
}
