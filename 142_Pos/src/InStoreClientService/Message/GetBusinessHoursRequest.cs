/*
 * Requests business hours, adding no fields of its own beyond the base request.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class GetBusinessHoursRequest : RequestBase
    {
        public GetBusinessHoursRequest() : base() { }
    }
}
