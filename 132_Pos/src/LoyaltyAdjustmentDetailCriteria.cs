/*
 * Adds an ExcludeBulkItems flag to the base report criteria. In both formats the flag is stored
 * after the base class's fields.
 */
namespace Pos
{
    using Syrator.Foundation;

    [System.Serializable]
    public class LoyaltyAdjustmentDetailCriteria : ReportCriteriaBase
    {
        public bool ExcludeBulkItems { get; set; }

        /// <summary>
        /// The base fields are read first because Write emits them first, which leaves the flag as
        /// the last value in this object's binary record.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ExcludeBulkItems = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(ExcludeBulkItems);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // Passes the current value as the second argument, which is false on a new instance.
            ExcludeBulkItems = reader.ReadBoolean("ExcludeBulkItems", ExcludeBulkItems);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("ExcludeBulkItems", ExcludeBulkItems);
        }
    }
}
