using System.ComponentModel;
using System.Xml.Serialization;

namespace Syrator.Foundation
{
    /// <summary>
    /// Defines the connection settings.
    /// </summary>
    public class ConnectionSettings
    {
        #region Public Constructors

        /// <summary>
        /// Initializes the connection settings.
        /// </summary>
        public ConnectionSettings()
        {
            // Initialize defaults
            ConnectTimeout = 5000;
            // The intervals and timeouts are in milliseconds. A heartbeat is checked every 1000
            // and must be answered within 500.
            HeartbeatInterval = 1000;
            HeartbeatTimeout = 500;
            InitialConnect = true;
            // A value of 0 or less turns automatic reconnect off in Connection.Initialize.
            ReconnectInterval = 5000;
            // Passed to the transport manager along with the endpoint list.
            InitialPrimaryConnectionRetry = 12;
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// Primary hub/server endpoint.
        /// </summary>
        public EndPointSettings EndPoint { get; set; }

        /// <summary>
        /// Secondary hub/server endpoint, if populated will override functionality of BackupEndPoint element.
        /// </summary>
        public EndPointSettings ServerEndPoint { get; set; }

        /// <summary>
        /// Backup hub/server endpoint.
        /// </summary>
        public EndPointSettings BackupEndPoint { get; set; }

        /// <summary>
        /// Gets/Sets connect timeout.
        /// </summary>
        [DefaultValue(5000)]
        [XmlAttribute]
        public int ConnectTimeout { get; set; }

        /// <summary>
        /// Gets/Sets heartbeat interval.
        /// </summary>
        [DefaultValue(1000)]
        [XmlAttribute]
        public int HeartbeatInterval { get; set; }

        /// <summary>
        /// Gets/Sets heartbeat timeout.
        /// </summary>
        [DefaultValue(500)]
        [XmlAttribute("HearbeatTimeout")]
        public int HeartbeatTimeout { get; set; }
        
        /// <summary>
        /// Gets/Sets initial connection indicator.
        /// </summary>
        [XmlIgnore]
        public bool InitialConnect { get; set; }
        
        /// <summary>
        /// Gets/Sets reconnect interval.
        /// </summary>
        [DefaultValue(5000)]
        [XmlAttribute]
        public int ReconnectInterval { get; set; }
        
        /// <summary>
        /// Default 12, passed through to the transport manager as is.
        /// </summary>
        [DefaultValue(12)]
        [XmlAttribute]
        public int InitialPrimaryConnectionRetry { get; set; }
        
        /// <summary>
        /// Gets/Sets request timeout.
        /// </summary>
        [DefaultValue(60000)]
        [XmlAttribute]
        public int RequestTimeout { get; set; }

        #endregion Public Properties
    }
}
