namespace Syrator.Foundation
{
    using System;

    /// <summary>
    ///     Defines constant values.
    /// </summary>
    public static class Defines
    {
        /// <summary>
        ///     Default connect timeout in milliseconds.
        /// </summary>
        public const int DefaultConnectTimeout = 5000;

        /// <summary>
        ///     Default disk threshold in bytes.
        /// </summary>
        public const int DefaultDiskThreshhold = 100000000;

        /// <summary>
        ///     Default disk threshold in bytes.
        /// </summary>
        public const long DefaultDiskThreshold = 100000000;

        /// <summary>
        ///     Default timeout in milliseconds of a request for end of day data.  Currently 1 hour.
        /// </summary>
        public const int DefaultEndOfDayRequestTimeout = 3600000;

        /// <summary>
        ///     Default interval between heartbeat messages in milliseconds.
        /// </summary>
        public const int DefaultHeartbeatInterval = 1000;

        /// <summary>
        ///     Default timeout in milliseconds of a single heartbeat message.
        /// </summary>
        public const int DefaultHeartbeatTimeout = 500;

        /// <summary>
        ///     Default publisher port.
        /// </summary>
        public const int DefaultHostPort = 10051;

        /// <summary>
        ///     Default interval between checks for inactive connections in milliseconds.
        /// </summary>
        public const int DefaultInactivityCheckInterval = 10000;

        /// <summary>
        ///     Default multiplication factor before connections are considered inactive.
        /// </summary>
        /// <remarks>
        ///     Determines the maximum number of times the inactivity check interval will pass with no traffic seen from a client
        ///     before its connection is considered inactive and closed.
        /// </remarks>
        public const int DefaultInactivityDisconnectFactor = 2;

        /// <summary>
        ///     Default local host address.
        /// </summary>
        public const string DefaultLocalHost = "127.0.0.1";

        /// <summary>
        ///     Default server loopback address.
        /// </summary>
        public const string DefaultLoopback = "0.0.0.0";

        /// <summary>
        ///     Default maximum message size in bytes.  Currently 256 MB.
        /// </summary>
        public const int DefaultMaximumMessageSize = 268435456;

        /// <summary>
        ///     Default maximum bytes for a serialized array.  Currently 100 MB.
        /// </summary>
        public const int DefaultMaximumSerializedArraySize = 100000000;

        /// <summary>
        ///     Default maximum characters for a serialized string.  Currently 1 MB.
        /// </summary>
        public const int DefaultMaximumSerializedStringLength = 1000000;

        /// <summary>
        ///     Default subscriber reconnect interval in milliseconds.
        /// </summary>
        public const int DefaultReconnectInterval = 5000;

        /// <summary>
        ///     Default request timeout in milliseconds.
        /// </summary>
        public const int DefaultRequestTimeout = 60000;

        /// <summary>
        ///     Default initial primary connection retry attempts.
        /// </summary>
        public const int DefaultInitialPrimaryConnectionRetry = 12;

        /// <summary>
        ///     Default server port.
        /// </summary>
        public const int DefaultServerPort = 10051;

        /// <summary>
        ///     Extended timeout in milliseconds for longer-running chain requests.  Currently 5 minutes.
        /// </summary>
        public const int ExtendedRequestTimeout = 300000;

        /// <summary>
        ///     Foundation protocol version.  Currently 2.0.
        /// </summary>
        public const int ProtocolVersion = 2;

        /// <summary>
        ///     The version of a request representing a pub/sub protocol.
        /// </summary>
        public const byte RequestVersionForBackwardCompatibility = 255;

        /// <summary>
        ///     Host service identifier.
        /// </summary>
        public static readonly Guid HostServiceId = new Guid("{8D334C2D-A9C1-45bf-BAAB-F2F864983CD1}");

        /// <summary>
        ///     Host service instance identifier.
        /// </summary>
        public static readonly byte HostServiceInstanceId = 0;
    }
}
