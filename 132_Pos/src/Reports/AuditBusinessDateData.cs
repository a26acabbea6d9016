/*
 * Report data that wraps an AuditBusinessDateDetails object. The object is written and read after
 * the ReportData fields, since both overrides call the base method first.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class AuditBusinessDateData : ReportData
    {
        #region Properties

        public AuditBusinessDateDetails Details { get; set; }

        #endregion

        #region Initialization

        public AuditBusinessDateData()
        {
            Details = new AuditBusinessDateDetails();
        }

        /// <summary>
        /// Uses the given object directly rather than copying it.
        /// </summary>
        public AuditBusinessDateData(AuditBusinessDateDetails details)
        {
            Details = details;
        }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Follows base.Read to mirror the order in Write.
            Details = reader.ReadObject<AuditBusinessDateDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }

        #endregion
    }
}
