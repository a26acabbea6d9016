using System;

using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
    /// <summary>
    /// Represents a <see cref="SurveyQuestionGroup"/> entity.
    /// Contains the information about a unique <see cref="SurveyQuestionGroup"/> configuration.
    /// <list type="bullet">
    /// <item><description><see cref="Prompt"/></description></item>
    /// </list>
    /// </summary>
    [Serializable]
    public class SurveyQuestionGroup : SettingsObjectBase
    {
        /// <summary>
        /// Gets or sets the survey group question prompt.
        /// </summary>
        [SerializeNull]
        public string Prompt { get; set; }

        /// <summary>
        /// Performs a deep copy of this SurveyQuestionGroup. This method uses binary serialization so that the original object's references are not carried over to the new object. If any changes are made to the new version, the original will not be affected.
        /// </summary>
        public SurveyQuestionGroup Clone()
        {
            // The clone round-trips through the binary Read and Write below, including the base
            // fields.
            return BinarySerializer.Clone<SurveyQuestionGroup>(this);
        }

        #region ISerializable Members
        /// <summary>
        /// Reads the SurveyQuestionGroup from the BinaryReader.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Prompt may be null; ReadStringNull pairs with WriteStringNull in Write.
            Prompt = reader.ReadStringNull();
        }
        /// <summary>
        /// Writes the SurveyQuestionGroup to the BinaryWriter.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(Prompt);
        }
        /// <summary>
        /// Reads the SurveyQuestionGroup from the XmlReader.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Without a Prompt element the current value stays as it is.
            Prompt = reader.ReadString("Prompt", Prompt);
        }
        /// <summary>
        /// Writes the SurveyQuestionGroup to the XmlWriter.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            // The XML form does not distinguish null from empty the way the binary form does.
            writer.WriteString("Prompt", Prompt);
        }
        #endregion
    }
}
