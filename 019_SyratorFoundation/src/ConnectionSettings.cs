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
            ConnectTimeout = Defines.DefaultConnectTimeout;
            // The intervals and timeouts are in milliseconds. A heartbeat is checked every 1000
            // and must be answered within 500.
            HeartbeatInterval = Defines.DefaultHeartbeatInterval;
            HeartbeatTimeout = Defines.DefaultHeartbeatTimeout;
            InitialConnect = true;
            // A value of 0 or less turns automatic reconnect off in Connection.Initialize.
            ReconnectInterval = Defines.DefaultReconnectInterval;
            // Passed to the transport manager along with the endpoint list.
            InitialPrimaryConnectionRetry = Defines.DefaultInitialPrimaryConnectionRetry;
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
        [DefaultValue(Defines.DefaultConnectTimeout)]
        [XmlAttribute]
        public int ConnectTimeout { get; set; }

        /// <summary>
        /// Gets/Sets heartbeat interval.
        /// </summary>
        [DefaultValue(Defines.DefaultHeartbeatInterval)]
        [XmlAttribute]
        public int HeartbeatInterval { get; set; }

        /// <summary>
        /// Gets/Sets heartbeat timeout.
        /// </summary>
        [DefaultValue(Defines.DefaultHeartbeatTimeout)]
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
        [DefaultValue(Defines.DefaultReconnectInterval)]
        [XmlAttribute]
        public int ReconnectInterval { get; set; }
        
        /// <summary>
        /// Default 12, passed through to the transport manager as is.
        /// </summary>
        [DefaultValue(Defines.DefaultInitialPrimaryConnectionRetry)]
        [XmlAttribute]
        public int InitialPrimaryConnectionRetry { get; set; }
        
        /// <summary>
        /// Gets/Sets request timeout.
        /// </summary>
        [DefaultValue(Defines.DefaultRequestTimeout)]
        [XmlAttribute]
        public int RequestTimeout { get; set; }

        #endregion Public Properties
    }
}
