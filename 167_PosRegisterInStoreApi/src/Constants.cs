/*
 * Shared names and settings for the in-store API messaging: MQTT topics, the JSON property names
 * read from requests, broker connection details and the publish timeout.
 */
namespace Pos.Register.InStoreApi
{
    public class Constants
    {
        public const string ApiServiceNotificationsTopic = "Api/Service/Notifications";
        public const string ApiRequestCorrelationId = "CorrelationId";
        public const string ApiRequestId = "RequestId";
        /// <summary>
        /// The trailing # is the MQTT multi-level wildcard, matching every topic below this prefix.
        /// </summary>
        public const string ApiRequestTopic = "Api/Register/Request/#";
        public const string ApiResponseTopic = "Api/Service/Response";
        public const int BridgeTimeoutInSecond = 60;
        public const string MqttClientId = "Register-MQTT-Client";
        public const string MqttServer = "localhost";
        public const int MqttPort = 1883;
    }
}
