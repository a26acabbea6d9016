using System;
using System.Linq;


using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// SurveySummaryCriteria
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public class SurveySummaryCriteria : ReportCriteriaBase {

        /// <summary>
        /// Gets or sets the survey Id
        /// </summary>
        public int SurveyId { get; set; }

        /// <summary>
        /// Gets or sets whether or not to include incomplete surveys
        /// </summary>
        public bool IncludeIncomplete { get; set; }

        /// <summary>
        /// Gets or sets whether or not to include user input surveys
        /// </summary>
        public bool IncludeUserInput { get; set; }

        /// <summary>
        /// Load properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IReader"/> that contains serialized data for this instance</param>
        protected override void Read(IReader reader) {
            // Binary order is survey id, incomplete flag, user input flag; both flags are single
            // booleans, so swapping them would not fail, only load wrong values.
            base.Read(reader);
            SurveyId = reader.ReadInt32();
            IncludeIncomplete = reader.ReadBoolean();
            IncludeUserInput = reader.ReadBoolean();
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IWriter writer) {
            // The order here must match Read field for field.
            base.Write(writer);
            writer.WriteInt32(SurveyId);
            writer.WriteBoolean(IncludeIncomplete);
            writer.WriteBoolean(IncludeUserInput);
        }
    }
}
