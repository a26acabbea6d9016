using System;

using Syrator.Foundation;

namespace Pos {

    /// <summary>
    /// SurveyQuestionSummaryCriteria
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public class SurveyQuestionSummaryCriteria : ReportCriteriaBase {

        /// <summary>
        /// Gets or sets a list of question ids to include in the report
        /// </summary>
        public IdList QuestionIds { get; set; }

        /// <summary>
        /// Gets or sets whether or not to include incomplete surveys
        /// </summary>
        public bool IncludeIncomplete { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SurveyQuestionSummaryCriteria() {
            // QuestionIds starts empty so Write never passes a null list to the writer.
            QuestionIds = new IdList();
        }

        /// <summary>
        /// Load properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IReader"/> that contains serialized data for this instance</param>
        protected override void Read(IReader reader) {
            // Binary order is the id list, then the incomplete flag; Read replaces the constructed
            // list with the one from the stream.
            base.Read(reader);
            QuestionIds = reader.ReadObject<IdList>();
            IncludeIncomplete = reader.ReadBoolean();
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IWriter writer) {
            // This must match Read: base fields, question id list, then the flag.
            base.Write(writer);
            writer.WriteObject(QuestionIds);
            writer.WriteBoolean(IncludeIncomplete);
        }
    }
}
