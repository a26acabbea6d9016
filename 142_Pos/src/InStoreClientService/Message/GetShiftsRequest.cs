/*
 * Asks for the shifts in a date range, sent as one object after the base request's fields. The
 * range is set once, by the JSON constructor or by Read.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Asks for the shifts that fall in a date range.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetShiftsRequest : RequestBase
    {
        public DateRange DateRange { get; private set; }

        public GetShiftsRequest()
        {
        }

        [JsonConstructor]
        public GetShiftsRequest(DateRange dateRange)
        {
            DateRange = dateRange;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Reads the range with the Null variant to match WriteObjectNull in Write.
            DateRange = reader.ReadObjectNull<DateRange>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(DateRange);
        }
    }
}
