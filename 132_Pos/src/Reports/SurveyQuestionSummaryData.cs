using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>The data for the survey question summary report.</summary>
    public class SurveyQuestionSummaryData : ReportData
    {
        /// <summary>Gets or sets the questions.</summary>
        /// <value>The questions.</value>
        public SurveyQuestionSummarys Questions { get; set; }

        /// <summary>Create a new instance of <see cref="SurveyQuestionSummaryData"/>.</summary>
        public SurveyQuestionSummaryData()
        {
            // Questions starts as an empty dictionary so it is non-null before Read.
            Questions = new SurveyQuestionSummarys();
        }

        /// <summary>Create a new instance of <see cref="SurveyQuestionSummaryData"/>.</summary>
        /// <param name="questions"></param>
        public SurveyQuestionSummaryData(SurveyQuestionSummarys questions)
        {
            // The given dictionary is stored as is, null included.
            Questions = questions;
        }

        /// <summary>Deserialize from a stream</summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            // Base fields are read before Questions to match Write.
            base.Read(reader);
            Questions = reader.ReadObject<SurveyQuestionSummarys>();
        }

        /// <summary>Serialize to a stream</summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Questions);
        }
    }

    /// <summary>The data for the survey summary report.</summary>
    public class SurveySummaryData : ReportData
    {
        /// <summary>Gets or sets the name of the survey.</summary>
        /// <value>The name of the survey.</value>
        public string SurveyName { get; set; }

        /// <summary>Gets or sets the questions.</summary>
        /// <value>The questions.</value>
        public SurveyQuestionSummarys Questions { get; set; }

        /// <summary>Create a new instance of <see cref="SurveySummaryData"/>.</summary>
        public SurveySummaryData()
        {
            // Questions starts empty; SurveyName stays null until set or read.
            Questions = new SurveyQuestionSummarys();
        }

        /// <summary>Create a new instance of <see cref="SurveySummaryData"/>.</summary>
        /// <param name="questions"></param>
        public SurveySummaryData(SurveyQuestionSummarys questions)
        {
            // This constructor sets only Questions; SurveyName is left unset.
            Questions = questions;
        }

        /// <summary>Deserialize from a stream</summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            // SurveyName sits between the base fields and Questions in the stream; Write uses the
            // same order.
            base.Read(reader);
            SurveyName = reader.ReadString();
            Questions = reader.ReadObject<SurveyQuestionSummarys>();
        }

        /// <summary>Serialize to a stream</summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteString(SurveyName);
            writer.WriteObject(Questions);
        }
    }

    /// <summary>The data for a single survey question summary.</summary>
    public class SurveyQuestionSummary : ISerialize
    {
        /// <summary>Gets or sets the question</summary>
        /// <value>The question.</value>
        public string Question { get; set; }

        /// <summary>Gets or sets the answers.</summary>
        /// <value>The answers.</value>
        public SurveyQuestionAnswerSummarys Answers { get; set; }

        /// <summary>Gets or sets a value indicating whether this instance is a rating question.</summary>
        /// <value><c>true</c> if this instance is rating; otherwise, <c>false</c>.</value>
        public bool IsRating { get; set; }

        /// <summary>Create a new <see cref="SurveyQuestionSummary"/> class.</summary>
        public SurveyQuestionSummary()
        {
            // Answers starts empty so the answer dictionary is never null on a new summary.
            Answers = new SurveyQuestionAnswerSummarys();
        }

        /// <summary>
        /// IsRating comes after the nested Answers dictionary, so any change to the answer format
        /// shifts where this flag is read.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Question = reader.ReadString();
            Answers = reader.ReadObject<SurveyQuestionAnswerSummarys>();
            IsRating = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Question);
            writer.WriteObject(Answers);
            writer.WriteBoolean(IsRating);
        }
    }

    /// <summary>A list of <see cref="SurveyQuestionSummary" /> objects.</summary>
    public sealed class SurveyQuestionSummarys : Dictionary<int, SurveyQuestionSummary>, ISerialize
    {
        /// <summary>
        /// Integer keys must be unique; a repeated key makes Add throw.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<SurveyQuestionSummary>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
    }

    /// <summary>The data for a single survey question summary answer.</summary>
    public class SurveyQuestionAnswerSummary : ISerialize
    {
        /// <summary>Gets or sets the answer.</summary>
        /// <value>The answer.</value>
        public string Answer { get; set; }

        /// <summary>Gets or sets the display.</summary>
        /// <value>The display.</value>
        [SerializeNull]
        public string Display { get; set; }

        /// <summary>Gets or sets the count.</summary>
        /// <value>The count.</value>
        public int Count { get; set; }

        /// <summary>Gets the text.</summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                // Display is appended only when it is non-empty and differs from Answer, so an
                // answer is never shown twice. For example, Answer "5" with Display "Excellent"
                // gives "5 Excellent", while Display "5", null or empty gives just "5".
                if (!string.IsNullOrEmpty(Display) && Answer != Display)
                {
                    return string.Format("{0} {1}", Answer, Display);
                }
                return Answer;
            }
        }

        /// <summary>
        /// Display is the only null-aware string here, matching its SerializeNull marking; the
        /// order must match Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Answer = reader.ReadString();
            Display = reader.ReadStringNull();
            Count = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Answer);
            writer.WriteStringNull(Display);
            writer.WriteInt32(Count);
        }
    }

    /// <summary>A list of <see cref="SurveyQuestionAnswerSummary" /> objects.</summary>
    public sealed class SurveyQuestionAnswerSummarys : Dictionary<string, SurveyQuestionAnswerSummary>, ISerialize
    {
        /// <summary>
        /// Keys are strings; a repeated key makes Add throw.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                // The key is read with the plain string call, mirroring WriteString in Write.
                var key = reader.ReadString();
                var value = reader.ReadObject<SurveyQuestionAnswerSummary>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteString(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
    }
}
