/*
 * Base settings shared by the generic transports: protocol and type strings, payload format and
 * supported events. The REST and binary settings extend it.
 */
using Syrator.Integration.Settings;

namespace Syrator.Integration.OrderEvents.Generic
{
    public class GenericSettings : IOrderStatusEventSettings
    {
        public string Protocol { get; set; }
        public OrderStatusEventFormat Format { get; set; }
        public string Type { get; set; }
        public OrderStatusEventSupportedEvents SupportedEvents { get; set; }
    }
}
