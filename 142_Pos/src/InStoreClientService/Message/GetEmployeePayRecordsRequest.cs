/*
 * Carries a start and an end date for pay records, read-only once set by the JSON constructor or
 * Read. After the RequestBase fields the end date is written before the start date, which is the
 * opposite of the constructor's order. Read mirrors that order.
 */
namespace Pos.InStoreClientService.Message 
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class GetEmployeePayRecordsRequest : RequestBase
    {
        private DateTime _endDate;

        private DateTime _startDate;

        public DateTime EndDate
        {
            get { return _endDate; }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
        }

        public GetEmployeePayRecordsRequest()
        {
        }

        /// <summary>
        /// The two dates are stored exactly as given; nothing here checks that startDate comes
        /// before endDate.
        /// </summary>
        [JsonConstructor]
        public GetEmployeePayRecordsRequest(DateTime startDate, DateTime endDate)
        {
            _startDate = startDate;
            _endDate = endDate;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _endDate = reader.ReadDateTime();
            _startDate = reader.ReadDateTime();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDateTime(_endDate);
            writer.WriteDateTime(_startDate);
        }
    }
}
