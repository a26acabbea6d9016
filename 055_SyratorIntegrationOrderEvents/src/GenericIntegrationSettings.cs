/*
 * Plain settings object describing one integration target: its protocol, endpoint, HTTP verb, API
 * key, IP address and port, and the event format to use.
 */
namespace Syrator.Integration.OrderEvents
{
    public class GenericIntegrationSettings
    {
        public string Name { get; set; }
        public ProtocolType Protocol { get; set; }
        public string EndPoint { get; set; }
        public string HttpVerb { get; set; }
        public string ApiKey { get; set; }
        public string IP { get; set; }
        public int? Port { get; set; }
        /// <summary>
        /// Both limits are nullable but start at 30 seconds and 3 retries, so they are null only if
        /// a caller or deserializer sets them to null.
        /// </summary>
        public int? TimeoutInSeconds { get; set; } = 30;
        public int? NumberOfRetries { get; set; } = 3;
        public OrderStatusEventFormat Format { get; set; }
    }
}
