using System;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Base of the requests to the in-store POS service: the terminal, location and employee the request
    /// is made for, set by the client before it is sent (IClientInterface.SetRequestContext).
    /// </summary>
    [XmlSerializeIgnore]
    public abstract class RequestBase : ISerialize
    {
        public int EmployeeId { get; set; }

        public Guid LocationId { get; set; }

        public int TerminalId { get; set; }

        /// <summary>
        /// Derived requests read their own fields after these; the order must match Write.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            EmployeeId = reader.ReadInt32();
            LocationId = reader.ReadGuid();
            TerminalId = reader.ReadInt32();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteInt32(EmployeeId);
            writer.WriteGuid(LocationId);
            writer.WriteInt32(TerminalId);
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }
    }
}
