using Syrator;
using Syrator.Credit.Core;
using Syrator.Foundation;
using Newtonsoft.Json;
using System;

namespace Pos
{
    /// <summary>
    /// criteria for TenderDetailsReport
    /// </summary>
    [Serializable]
    public class TenderDetailCriteria : ReportCriteriaBase
    {
        /// <summary>
        /// Gets or sets the tender identifiers.
        /// </summary>
        /// <value>The tender identifiers.</value>
        public IdList TenderIds { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TenderDetailCriteria"/> class.
        /// </summary>
        public TenderDetailCriteria()
        {
            // Starts as an empty list so that Write and the XML list reader have a list to work
            // with.
            TenderIds = new IdList();
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IReader reader)
        {
            // Must mirror Write: base fields first, then TenderIds.
            base.Read(reader);
            TenderIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Writes a the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(TenderIds);
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // Reads a TenderIds element holding TenderId children. The current list is passed as
            // the default, so a missing element keeps the empty list made by the constructor.
            TenderIds = reader.ReadInt32List<IdList>("TenderIds", "TenderId", TenderIds, XmlReadListOptions.None);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            // Writes the same element and child names that the XML Read expects.
            writer.WriteInt32List("TenderIds", "TenderId", TenderIds);
        }
    }
}
