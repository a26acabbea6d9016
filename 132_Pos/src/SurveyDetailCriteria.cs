using System;

using Syrator.Foundation;

namespace Pos {

    /// <summary>
    /// SurveyDetailCriteria
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public class SurveyDetailCriteria : ReportCriteriaBase {

        /// <summary>
        /// Gets or sets the survey Id
        /// </summary>
        public int SurveyId { get; set; }

        /// <summary>
        /// Gets or sets whether or not to include incomplete surveys
        /// </summary>
        public bool IncludeIncomplete { get; set; }

        /// <summary>
        /// Load properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IReader"/> that contains serialized data for this instance</param>
        protected override void Read(IReader reader) {
            // The class is marked XmlSerializeIgnore and defines only binary members; order is
            // survey id then the incomplete flag.
            base.Read(reader);
            SurveyId = reader.ReadInt32();
            IncludeIncomplete = reader.ReadBoolean();
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IWriter writer) {
            // The order must match Read: base fields, survey id, flag.
            base.Write(writer);
            writer.WriteInt32(SurveyId);
            writer.WriteBoolean(IncludeIncomplete);
        }
    }
}
