using System;
using Syrator;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Criteria for the sales summary report, narrowed by the sections chosen.
    /// </summary>
    [Serializable]
    public class SalesSummaryCriteria : ReportCriteriaBase
    {
        /// <summary>
        /// Gets or sets the sections identifiers.
        /// </summary>
        /// <value>The section identifiers.</value>
        public IdList SectionIds { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SalesSummaryCriteria"/> class.
        /// </summary>
        public SalesSummaryCriteria()
        {
            // Starts as an empty list, not null, so a new instance can be written without a null
            // check.
            SectionIds = new IdList();
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IReader reader)
        {
            // The base fields must be read first, the same order Write uses, or every field after
            // them is misread.
            base.Read(reader);
            // The base part is read first, in the same order Write uses.
            this.SectionIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Writes a the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IWriter writer)
        {
            // The same order as Read: base fields, then SectionIds.
            base.Write(writer);
            writer.WriteObject(this.SectionIds);
        }
    }
}
