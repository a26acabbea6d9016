using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Reporting;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Asks for a report; the criteria's class depends on the report type.
    /// </summary>
    [XmlSerializeIgnore]
    public class ReportRequest : RequestBase
    {
        public ReportCriteriaBase Criteria { get; private set; }

        public ReportRequest()
        {
        }

        [JsonConstructor]
        public ReportRequest(ReportCriteriaBase criteria)
        {
            Criteria = criteria;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The report type comes first so that the criteria of its class can be read.
            Criteria = ReportCriteriaHelper.GetBasicReportCriteria((ReportType)reader.ReadByte());
            ((ISerialize)Criteria).Read(reader);
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)Criteria.ReportType);
            writer.WriteObject(Criteria);
        }
    }
}
