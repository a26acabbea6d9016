using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Events;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Hands the business date event of the end of day on, for the service to update the day with.
    /// </summary>
    [XmlSerializeIgnore]
    public class UpdateForEndOfDayRequest : RequestBase
    {
        public BusinessDateEvent BusinessDateEvent { get; private set; }

        public UpdateForEndOfDayRequest()
        {
        }

        [JsonConstructor]
        public UpdateForEndOfDayRequest(BusinessDateEvent businessDateEvent)
        {
            BusinessDateEvent = businessDateEvent;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            BusinessDateEvent = reader.ReadObjectNull<BusinessDateEvent>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(BusinessDateEvent);
        }
    }
}
