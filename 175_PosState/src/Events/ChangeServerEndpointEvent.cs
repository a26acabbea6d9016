/*
 * An event announcing a new server endpoint: an IP address string, a machine id string and a
 * terminal number. It is the only event in this group that passes false as the second base
 * constructor argument; the others pass true.
 */
namespace Pos.State.Events
{
    using Syrator.Foundation;

    public class ChangeServerEndpointEvent : EventBase
    {
        private string _ipAddress;
        private string _machineId;
        private int _terminalId;

        public ChangeServerEndpointEvent()
            : base(Event.ServerEndpointChanged, false)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the event type and flag are set in one
        /// place.
        /// </summary>
        public ChangeServerEndpointEvent(string ipAddress, string machineId, int terminalId)
            : this()
        {
            _ipAddress = ipAddress;
            _machineId = machineId;
            _terminalId = terminalId;
        }

        public string IpAddress
        {
            get { return _ipAddress; }
        }

        public string MachineId
        {
            get { return _machineId; }
        }

        public int TerminalId
        {
            get { return _terminalId; }
        }

        /// <summary>
        /// The fields go IP address, machine id, then the Int32 terminal id. Both formats keep this
        /// order after the base fields.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _ipAddress = reader.ReadString();
            _machineId = reader.ReadString();
            _terminalId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteString(_ipAddress);
            writer.WriteString(_machineId);
            writer.WriteInt32(_terminalId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _ipAddress = reader.ReadString("IpAddress", _ipAddress);
            _machineId = reader.ReadString("MachineId", _machineId);
            _terminalId = reader.ReadInt32("TerminalId", _terminalId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString("IpAddress", _ipAddress);
            writer.WriteString("MachineId", _machineId);
            writer.WriteInt32("TerminalId", _terminalId);
        }
    }
}
