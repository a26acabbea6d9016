/*
 * Carries an IP address string, a message, a success flag and a terminal id, persisted in binary
 * form only. The public Read and Write do the work, and the explicit ISerialize members forward to
 * them. Both strings use null-aware calls, so either may be null.
 */
using System;
using Syrator.Foundation;

namespace Pos.InStoreTopology
{
    [Serializable, XmlSerializeIgnore]
    public class MasterConnectionDetails : ISerialize
    {
        [SerializeNull]
        public string IpAddress { get; set; }

        [SerializeNull]
        public string Message { get; set; }

        public bool Successful { get; set; }
        public int TerminalId { get; set; }

        public void Read(IReader reader)
        {
            IpAddress = reader.ReadStringNull();
            Message = reader.ReadStringNull();
            Successful = reader.ReadBoolean();
            TerminalId = reader.ReadInt32();
        }

        public void Write(IWriter writer)
        {
            writer.WriteStringNull(IpAddress);
            writer.WriteStringNull(Message);
            writer.WriteBoolean(Successful);
            writer.WriteInt32(TerminalId);
        }

        void ISerialize.Read(IReader reader)
        {
            // Interface calls land here and forward to the public Read, so both paths use one
            // field order.
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }
    }
}
