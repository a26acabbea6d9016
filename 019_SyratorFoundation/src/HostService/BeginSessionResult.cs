/*
 * Carries the server's answer to a session start: a table mapping each service GUID to a one-byte
 * instance ID, plus the protocol version and the security mode. Write emits the table as an Int32
 * count followed by GUID/byte pairs, then the version as Int32 and the mode as one byte. Read
 * consumes the same order but treats the trailing version and mode as optional, so a shorter
 * payload that ends after the table leaves both at their default of 0.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation.Connections;
using Syrator.Foundation.Serialization;

namespace Syrator.Foundation.HostService
{

    /// <summary> Info sent from server to client after BeginSessionClientInfo has been sent .</summary>

    public class BeginSessionResult : ISerialize
    {
        private int                     _protocolVersion;
        private SecurityMode            _securityMode;
        private Dictionary<Guid, byte>  _serviceInstanceLookup;

        internal int ProtocolVersion {
            get {
                return _protocolVersion;
            }
        }

        internal Dictionary<Guid, byte> ServiceInstanceLookup {
            get {
                return _serviceInstanceLookup;
            }
        }

        /// <summary> Security mode in use. </summary>

        internal SecurityMode SecurityMode {
            get {
                return _securityMode;
            }
        }

        public BeginSessionResult()
        {
        }

        internal BeginSessionResult(int protocolVersion, Dictionary<Guid, byte> serviceInstanceLookup, SecurityMode securityMode)
        {
            _protocolVersion = protocolVersion;
            _serviceInstanceLookup = serviceInstanceLookup;
            _securityMode = securityMode;
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // The count sizes the initial capacity only when it is positive and no larger than the
            // bytes left, so a negative or inflated count allocates nothing up front; for example
            // a count of 1000 with 40 bytes remaining gives capacity 0. The loop still runs count
            // times.
            int capacity = count > 0 && count <= reader.Available ? count : 0;
            _serviceInstanceLookup = new Dictionary<Guid, byte>(capacity);
            for (int i = 0; i < count; i++)
            {
                var serviceId = reader.ReadGuid();
                byte instanceId = reader.ReadByte();
                // Dictionary.Add throws if the same service GUID appears twice in the payload.
                _serviceInstanceLookup.Add(serviceId, instanceId);
            }

            // Not present for the initial implementation.
            if (reader.Available > 0)
            {
                // Version and mode are read together, only when bytes remain after the table.
                _protocolVersion = reader.ReadInt32();
                _securityMode = (SecurityMode)reader.ReadByte();
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Write needs the lookup to be non-null; only Read and the internal constructor set
            // it.
            writer.WriteInt32(_serviceInstanceLookup.Count);
            foreach (var serviceInfo in _serviceInstanceLookup)
            {
                var serviceId = serviceInfo.Key;
                writer.WriteGuid(serviceId);

                var instanceId = serviceInfo.Value;
                writer.WriteByte(instanceId);
            }

            writer.WriteInt32(_protocolVersion);
            writer.WriteByte((byte)_securityMode);
        }
    }

}
