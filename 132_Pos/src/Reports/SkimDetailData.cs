/*
 * Carries a skim report: ReportData followed by a list of skim events, each with a time, a cash
 * drawer, a user, and optional amounts and text. The list writes an Int32 count and then each
 * event. Fields marked SerializeNull use WriteDecimalNull or WriteStringNull, paired with
 * ReadDecimalNull or ReadStringNull, so those fields may be null on both sides.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class SkimDetailData : ReportData
    {
        public SkimDetails Details { get; set; }

        public SkimDetailData()
        {
            Details = new SkimDetails();
        }

        public SkimDetailData(SkimDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Details = reader.ReadObject<SkimDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class SkimDetail : ISerialize
    {
        public DateTime EventTime { get; set; }
        public string CashDrawerName { get; set; }

        /// <summary>
        /// SkimAmount and ExcessCashAmount are nullable, so an event can carry one amount, both or
        /// neither.
        /// </summary>
        [SerializeNull]
        public decimal? SkimAmount { get; set; }

        public string User { get; set; }

        [SerializeNull]
        public decimal? ExcessCashAmount { get; set; }

        [SerializeNull]
        public string Duration { get; set; }

        [SerializeNull]
        public string Description { get; set; }

        /// <summary>
        /// Reads the seven fields in the order Write emits them; the nullable fields use the
        /// matching Null calls on both sides.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            EventTime = reader.ReadDateTime();
            CashDrawerName = reader.ReadString();
            SkimAmount = reader.ReadDecimalNull();
            User = reader.ReadString();
            ExcessCashAmount = reader.ReadDecimalNull();
            Duration = reader.ReadStringNull();
            Description = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(EventTime);
            writer.WriteString(CashDrawerName);
            writer.WriteDecimalNull(SkimAmount);
            writer.WriteString(User);
            writer.WriteDecimalNull(ExcessCashAmount);
            writer.WriteStringNull(Duration);
            writer.WriteStringNull(Description);
        }
    }

    public sealed class SkimDetails : List<SkimDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();

            // A negative count throws here; events read are appended after any the list already
            // holds.
            Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var detail = reader.ReadObject<SkimDetail>();
                Add(detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var detail in this)
            {
                writer.WriteObject(detail);
            }
        }
    }
}
