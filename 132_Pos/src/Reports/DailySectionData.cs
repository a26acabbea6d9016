using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>The data for the daily section report.</summary>
    public class DailySectionData : ReportData
    {
        /// <summary>Gets or sets the details.</summary>
        /// <value>The details.</value>
        public DailySectionDetails Details { get; set; }

        /// <summary>Create a new instance of <see cref="DailySectionData"/>.</summary>
        public DailySectionData()
        {
            // Details starts empty so the report never exposes a null list by default.
            Details = new DailySectionDetails();
        }

        /// <summary>Create a new instance of <see cref="DailySectionData"/>.</summary>
        /// <param name="details"></param>
        public DailySectionData(DailySectionDetails details)
        {
            // The supplied list is stored as is, null included.
            Details = details;
        }

        /// <summary>Deserialize from a stream</summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            // Base fields precede Details in the stream, as in Write.
            base.Read(reader);
            Details = reader.ReadObject<DailySectionDetails>();
        }

        /// <summary>Serialize to a stream</summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    /// <summary>The details for the <see cref="DailySectionData" /> class.</summary>
    public class DailySectionDetail : ISerialize
    {
        /// <summary>Gets or sets the section id.</summary>
        /// <value>The section id.</value>
        public int SectionId { get; set; }

        /// <summary>Gets or sets the name.</summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>Gets or sets the count of orders.</summary>
        /// <value>The count of orders.</value>
        public int Count { get; set; }

        /// <summary>Gets or sets the amount.</summary>
        /// <value>The amount.</value>
        public decimal Amount { get; set; }

        /// <summary>
        /// The order (section id, name, count, amount) must match Write exactly.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            SectionId = reader.ReadInt32();
            Name = reader.ReadString();
            Count = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(SectionId);
            writer.WriteString(Name);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Amount);
        }
    }

    /// <summary>A list of <see cref="DailySectionDetail" /> objects.</summary>
    public sealed class DailySectionDetails : List<DailySectionDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // The list is presized from the count read; a negative count makes the Capacity setter
            // throw.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var value = reader.ReadObject<DailySectionDetail>();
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
}
