using System;
using Syrator.Foundation.Connections;
using Syrator.Foundation.Serialization;

namespace Syrator.Foundation.HostService
{
    /// <summary> Info sent from client to server to begin a session. </summary>

    public class BeginSessionClientInfo : ISerialize
    {
        /// <summary>
        /// SerializeNull allows a null client instance ID.
        /// </summary>
        [SerializeNull]
        private Guid?       _clientInstanceId;
        private Guid        _groupId;
        private int         _heartbeatInterval;
        private int         _protocolVersion;

        public Guid? ClientInstanceId {
            get {
                return _clientInstanceId;
            }
        }

        public int ProtocolVersion {
            get {
                return _protocolVersion;
            }
        }

        public Guid GroupId {
            get {
                return _groupId;
            }
        }

        /// <summary>
        /// The interval is in milliseconds.
        /// </summary>
        public int HearbeatInterval {
            get {
                return _heartbeatInterval;
            }
        }

        public BeginSessionClientInfo()
        {
        }

        /// <param name="protocolVersion">
        /// Any communication between a client and host is done using a specific protocol.  This is not the same as a message.
        /// </param>

        /// <param name="groupId"> The client's group ID. </param>
        /// <param name="heartbeatInterval"> The heartbeat interval, in milliseconds. </param>

        public BeginSessionClientInfo(int protocolVersion, Guid groupId, int heartbeatInterval, Guid? clientInstanceId)
        {
            _protocolVersion = protocolVersion;
            _groupId = groupId;
            _heartbeatInterval = heartbeatInterval;
            _clientInstanceId = clientInstanceId;
        }

        void ISerialize.Read(IReader reader)
        {
            // A null group on the wire is read as Guid.Empty.
            _groupId = reader.ReadGuidNull() ?? Guid.Empty;
            _heartbeatInterval = reader.ReadInt32();

            // If this is not here, assume protocol is 1 = initial implementation.
            if (reader.Available > 0)
            {
                _protocolVersion = reader.ReadInt32();
            }
            else
            {
                _protocolVersion = 1;
            }

            if (reader.Available > 0)
            {
                _clientInstanceId = reader.ReadGuidNull();
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The field order must match Read, since older readers stop after the interval.
            writer.WriteGuidNull(_groupId);
            writer.WriteInt32(_heartbeatInterval);
            writer.WriteInt32(_protocolVersion);
            writer.WriteGuidNull(_clientInstanceId);
        }
    }

}
