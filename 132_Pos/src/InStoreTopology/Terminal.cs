/*
 * Describes a terminal with an id, machine id, name, type and master and connected flags, with
 * binary persistence and a shallow clone. Clone copies every field with MemberwiseClone, so the
 * copy shares the same string instances.
 */
using System;
using Syrator.Foundation;
using Pos.Clients;

namespace Pos.InStoreTopology
{
    [Serializable]
    public class Terminal : ISerialize, ICloneable
    {
        public bool HasConnected { get; set; }
        public int Id { get; set; }
        public bool IsMaster { get; set; }
        public string MachineId { get; set; }
        public string Name { get; set; }
        public TerminalType TerminalType { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public void Read(IReader reader)
        {
            HasConnected = reader.ReadBoolean();
            Id = reader.ReadInt32();
            IsMaster = reader.ReadBoolean();
            MachineId = reader.ReadStringNull();
            Name = reader.ReadStringNull();
            // TerminalType is stored as a 16-bit value, so its enum values must fit in a short to
            // survive the cast in Write and back here.
            TerminalType = (TerminalType)reader.ReadInt16();
        }

        public void Write(IWriter writer)
        {
            writer.WriteBoolean(HasConnected);
            writer.WriteInt32(Id);
            writer.WriteBoolean(IsMaster);
            writer.WriteStringNull(MachineId);
            writer.WriteStringNull(Name);
            writer.WriteInt16((short)TerminalType);
        }
    }
}
