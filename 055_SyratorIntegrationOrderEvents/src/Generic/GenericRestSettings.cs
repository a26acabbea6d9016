/*
 * REST-protocol settings: endpoint, HTTP verb, optional key sent as an ApiKey header, per-request
 * timeout in seconds and retry count.
 */
namespace Syrator.Integration.OrderEvents.Generic
{
    public class GenericRestSettings : GenericSettings
    {
        public string Endpoint { get; set; }
        public OrderStatusEventHttpVerb HttpVerb { get; set; }
        public string APIKey { get; set; }
        public int TimeoutInSeconds { get; set; }
        public int NumberOfRetries { get; set; }
    }
}
