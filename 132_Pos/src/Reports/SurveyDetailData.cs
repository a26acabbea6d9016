using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>The data for the survey detail report.</summary>
    public class SurveyDetailData : ReportData
    {
        /// <summary>Gets or sets the name of the survey.</summary>
        /// <value>The name of the survey.</value>
        public string SurveyName { get; set; }

        /// <summary>Gets or sets the details.</summary>
        /// <value>The details.</value>
        public SurveyDetailDetails Details { get; set; }

        /// <summary>Create a new instance of <see cref="SurveyDetailData"/>.</summary>
        public SurveyDetailData()
        {
            // Details starts as an empty list; SurveyName is left null until set or read.
            Details = new SurveyDetailDetails();
        }

        /// <summary>Create a new instance of <see cref="SurveyDetailData"/>.</summary>
        /// <param name="details"></param>
        public SurveyDetailData(SurveyDetailDetails details)
        {
            Details = details;
        }

        /// <summary>Deserialize from a stream</summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            // SurveyName is read after the base fields and before Details, the same order Write
            // uses.
            base.Read(reader);
            SurveyName = reader.ReadString();
            Details = reader.ReadObject<SurveyDetailDetails>();
        }

        /// <summary>Serialize to a stream</summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // SurveyName uses the plain string write, unlike the SerializeNull fields elsewhere in
            // this file.
            writer.WriteString(SurveyName);
            writer.WriteObject(Details);
        }
    }

    /// <summary>
    /// The data for a single survey response within the survey detail report.
    /// </summary>
    public class SurveyDetailDetail : ISerialize
    {
        /// <summary>Gets or sets the survey response id.</summary>
        /// <value>The survey response id.</value>
        public Guid SurveyResponseId { get; set; }

        /// <summary>Gets or sets the name of the survey.</summary>
        /// <value>The name of the survey.</value>
        public string SurveyName { get; set; }

        /// <summary>Gets or sets the location id.</summary>
        /// <value>The location id.</value>
        public Guid LocationId { get; set; }

        /// <summary>Gets or sets the name of the location.</summary>
        /// <value>The name of the location.</value>
        public string LocationName { get; set; }

        /// <summary>Gets or sets the customer id.</summary>
        /// <value>The customer id.</value>
        public Guid CustomerId { get; set; }

        /// <summary>Gets or sets the name of the customer.</summary>
        /// <value>The name of the customer.</value>
        [SerializeNull]
        public string CustomerName { get; set; }

        /// <summary>Gets or sets the order id.</summary>
        /// <value>The order id.</value>
        public long OrderId { get; set; }

        /// <summary>Gets or sets the order id formatted.</summary>
        /// <value>The order id formatted.</value>
        public string OrderIdFormatted { get; set; }

        /// <summary>Gets or sets the time.</summary>
        /// <value>The time.</value>
        public DateTime Time { get; set; }

        /// <summary>Gets or sets a value indicating whether this <see cref="SurveyDetailDetail" /> is complete.</summary>
        /// <value><c>true</c> if complete; otherwise, <c>false</c>.</value>
        public bool Complete { get; set; }

        /// <summary>Gets or sets the questions.</summary>
        /// <value>The questions.</value>
        public SurveyQuestionDetails Questions { get; set; }

        /// <summary>Create a new instance of <see cref="SurveyDetailDetail"/>.</summary>
        public SurveyDetailDetail()
        {
            // Questions starts empty so the questions collection is never null on a new response.
            Questions = new SurveyQuestionDetails();
        }

        /// <summary>
        /// Eleven fields are read in a fixed order that must match Write; only CustomerName uses
        /// the null-aware read, so it alone is meant to round-trip as null.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            SurveyResponseId = reader.ReadGuid();
            SurveyName = reader.ReadString();
            LocationId = reader.ReadGuid();
            LocationName = reader.ReadString();
            CustomerId = reader.ReadGuid();
            CustomerName = reader.ReadStringNull();
            OrderId = reader.ReadInt64();
            OrderIdFormatted = reader.ReadString();
            Time = reader.ReadDateTime();
            Complete = reader.ReadBoolean();
            // The nested questions dictionary is read last, after the Complete flag, mirroring
            // Write.
            Questions = reader.ReadObject<SurveyQuestionDetails>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(SurveyResponseId);
            writer.WriteString(SurveyName);
            writer.WriteGuid(LocationId);
            writer.WriteString(LocationName);
            writer.WriteGuid(CustomerId);
            writer.WriteStringNull(CustomerName);
            writer.WriteInt64(OrderId);
            writer.WriteString(OrderIdFormatted);
            writer.WriteDateTime(Time);
            writer.WriteBoolean(Complete);
            writer.WriteObject(Questions);
        }
    }

    /// <summary>A list of <see cref="SurveyDetailDetail" /> objects.</summary>
    public sealed class SurveyDetailDetails : List<SurveyDetailDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Capacity is taken from the stream count to allocate once; a negative count throws.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var value = reader.ReadObject<SurveyDetailDetail>();
                Add(value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var value in this)
            {
                writer.WriteObject(value);
            }
        }
    }

    /// <summary>The data for a single survey question.</summary>
    public class SurveyQuestionDetail : ISerialize
    {
        /// <summary>Gets or sets the question</summary>
        /// <value>The question.</value>
        public string Question { get; set; }

        /// <summary>Gets or sets the answers.</summary>
        /// <value>The answers.</value>
        [SerializeNull]
        public string Answers { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Question = reader.ReadString();
            // Answers is read with ReadStringNull to match its SerializeNull marking and the
            // WriteStringNull in Write.
            Answers = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Question);
            writer.WriteStringNull(Answers);
        }
    }

    /// <summary>A list of <see cref="SurveyQuestionDetail" /> objects.</summary>
    public sealed class SurveyQuestionDetails : Dictionary<int, SurveyQuestionDetail>, ISerialize
    {
        /// <summary>
        /// Question keys are Int32; a duplicate key in the stream makes Add throw.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<SurveyQuestionDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Written as a count followed by Int32 key and object pairs, which Read consumes in
            // the same shape.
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
}
