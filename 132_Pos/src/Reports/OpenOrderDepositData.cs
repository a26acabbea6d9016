using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>The data for the open order deposit report.</summary>
    public class OpenOrderDepositData : ReportData
    {
        /// <summary>Gets or sets the details.</summary>
        /// <value>The details.</value>
        public OpenOrderDepositDetails Details { get; set; }

        /// <summary>Create a new instance of <see cref="OpenOrderDepositData" />.</summary>
        public OpenOrderDepositData()
        {
            // Details starts as an empty collection so the report never holds null by default.
            Details = new OpenOrderDepositDetails();
        }

        /// <summary>Create a new instance of <see cref="OpenOrderDepositData" />.</summary>
        /// <param name="details"></param>
        public OpenOrderDepositData(OpenOrderDepositDetails details)
        {
            // The supplied details are stored as is, null included.
            Details = details;
        }

        /// <summary>Deserialize from a stream</summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            // Base report fields are read first, then Details, matching the order in Write; this
            // report has no XML override here.
            base.Read(reader);
            Details = reader.ReadObject<OpenOrderDepositDetails>();
        }

        /// <summary>Serialize to a stream</summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
