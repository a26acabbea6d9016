/*
 * Holds a client's ID and group ID and serializes them as exactly two GUIDs, ID first and group ID
 * second. Read must consume them in the same order Write emits them. Unlike the session info
 * types, there are no optional trailing fields.
 */
using Syrator.Foundation.Serialization;
using System;

namespace Syrator.Foundation.HostService
{

    /// <summary> Information about a client.  Primarily used to notify registered services of when a client connects/disconnects. </summary>

    public class ClientInfo : ISerialize
    {

        private Guid        _id;
        private Guid        _groupId;

        public Guid GroupId {
            get {
                return _groupId;
            }
        }

        public Guid Id {
            get {
                return _id;
            }
        }

        public ClientInfo()
        {
        }

        public ClientInfo(Guid id, Guid groupId)
        {
            _id = id;
            _groupId = groupId;
        }

        void ISerialize.Read(IReader reader)
        {
            _id = reader.ReadGuid();
            _groupId = reader.ReadGuid();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(_id);
            writer.WriteGuid(_groupId);
        }
    }

}
