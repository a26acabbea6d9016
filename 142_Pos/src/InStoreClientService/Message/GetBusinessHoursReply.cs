/*
 * Returns business hours, a time zone ID string and exception dates as a reply that serializes
 * itself directly through ISerialize, not through a request base. Its properties have only
 * getters, so values come only from the JSON constructor or from Read.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class GetBusinessHoursReply : ISerialize
    {
        private BusinessHours _businessHours;
        public BusinessHours BusinessHours
        {
            get { return _businessHours; }
        }

        private string _timeZoneId;
        public string TimeZoneId
        {
            get { return _timeZoneId; }
        }

        private ExceptionDates _exceptionDates;
        public ExceptionDates ExceptionDates
        {
            get { return _exceptionDates; }
        }

        public GetBusinessHoursReply() { }

        [Newtonsoft.Json.JsonConstructor]
        public GetBusinessHoursReply(BusinessHours businessHours, string timeZoneId, ExceptionDates exceptionDates)
        {
            _businessHours = businessHours;
            _timeZoneId = timeZoneId;
            _exceptionDates = exceptionDates;
        }

        /// <summary>
        /// Overwrites all three fields in the order Write emits them: business hours object, time
        /// zone string, exception dates object. Changing either method alone misaligns the stream.
        /// </summary>
        public void Read(IReader reader)
        {
            _businessHours = reader.ReadObject<BusinessHours>();
            _timeZoneId = reader.ReadString();
            _exceptionDates = reader.ReadObject<ExceptionDates>();
        }

        public void Write(IWriter writer)
        {
            writer.WriteObject(_businessHours);
            writer.WriteString(_timeZoneId);
            writer.WriteObject(_exceptionDates);
        }

    }
}
