/*
 * Holds a client's settings, creating each nested section on first read so the getters never
 * return null, and offers a helper that replaces either of the connection's endpoints.
 */
using Syrator.Foundation.Diagnostics;
using System.Xml.Serialization;

namespace Syrator.Foundation.Clients
{
    public class ClientSettings : Settings
    {
        private ConnectionSettings _connection;
        private Diagnostics.DiagnosticSettings _diagnostics;
        private MessageSettings _message;
        private PerformanceSettings _performance;

        public ConnectionSettings Connection
        {
            // The default connection has only EndPoint set, with the same port that SetEndpoint
            // uses by default.
            get => _connection ?? (_connection = new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = 10051 } });
            set => _connection = value;
        }
        public DiagnosticSettings Diagnostics
        {
            get => _diagnostics ?? (_diagnostics = new DiagnosticSettings());
            set => _diagnostics = value;
        }
        public MessageSettings Message
        {
            get => _message ?? (_message = new MessageSettings());
            set => _message = value;
        }
        /// <summary>
        /// Serialized as an XML attribute rather than an element.
        /// </summary>
        [XmlAttribute]
        public string NotificationQueueName { get; set; }
        public PerformanceSettings Performance
        {
            get => _performance ?? (_performance = new PerformanceSettings { DiskThreshold = Defines.DefaultDiskThreshold });
            set => _performance = value;
        }

        /// <summary>
        /// Replaces the whole endpoint object; reading Connection first creates the default section
        /// if none exists, and endpoint types not handled here change nothing.
        /// </summary>
        public void SetEndpoint(EndpointType endPointType, string host, int port = 10051)
        {
            switch (endPointType)
            {
                case EndpointType.EndPoint:
                    this.Connection.EndPoint = new IPEndPointSettings { Host = host, Port = port };
                    break;
                case EndpointType.ServerEndPoint:
                    this.Connection.ServerEndPoint = new IPEndPointSettings { Host = host, Port = port };
                    break;
            }
        }
    }
}
