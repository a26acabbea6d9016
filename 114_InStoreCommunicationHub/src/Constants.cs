namespace InStore.CommunicationHub
{
    internal class Constants
    {
        public const string InternalMqttClient = "InternalMqttClient";

        public const string ApiServiceTopic = "Api/Service";
        public const string ApiServiceNotificationsTopic = "Api/Service/Notifications";
        /// <summary>
        /// Expands to "Api/Service/Notifications/#". The MQTT multi-level wildcard matches that
        /// topic and every subtopic below it.
        /// </summary>
        public const string ApiServiceNotificationsWildcardTopic = $"{ApiServiceNotificationsTopic}/#";

        // MQTT topics used to communication with the Register
        public const string ApiHostTopic = "Api/Register/Request";
        public const string ApiServiceResponseTopic = "Api/Service/Response";

        // Default MQTT Broker settings
        public const string DefaultMqttBrokerHostName = "localhost";
        /// <summary>
        /// 1883 is the standard port for unencrypted MQTT.
        /// </summary>
        public const int DefaultMqttBrokerPortNumber = 1883;

        // Default Web Server settings
        public const int DefaultInStoreApiPortNumber = 5000;

        // Max port value
        public const int MaxPortValue = 65553;

        // Service name
        public const string ServiceName = "In-Store API Service";

        // Client id used for Mqtt broker testing connection
        public const string RegisterMqttClientId = "Register-MQTT-Client";

        public const int NotificationKeepAliveIntervalInSecond = 15;
    }
}
