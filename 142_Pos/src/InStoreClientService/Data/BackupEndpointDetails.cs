/*
 * Describes a backup endpoint by machine id, IP address and terminal id. Read and Write carry
 * those three values in a fixed order through the Syrator.Foundation ISerialize interface.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Data
{
    public class BackupEndpointDetails : Syrator.Foundation.ISerialize
    {
        [SerializeNull]
        public string MachineId { get; set; }
        [SerializeNull]
        public string IpAddress { get; set; }
        public int TerminalId { get; set; }

        public BackupEndpointDetails()
        {
        }

        /// <summary>
        /// The parameters put the IP address first, but Read and Write put MachineId first, so take
        /// care when passing arguments by position.
        /// </summary>
        public BackupEndpointDetails(string ipAddress, string machineId, int terminalId)
        {
            MachineId = machineId;
            IpAddress = ipAddress;
            TerminalId = terminalId;
        }

        /// <summary>
        /// The kind of server the endpoint is; it is not serialized.
        /// </summary>
        public BackupEndpointDetails(string ipAddress, string machineId, int terminalId, ServerType serverType)
            : this(ipAddress, machineId, terminalId)
        {
            ServerType = serverType;
        }

        public ServerType ServerType { get; set; }

        public void Read(IReader reader)
        {
            // Read must take fields in exactly the order Write emits them: machine id, IP address,
            // terminal id. Either string may be null.
            MachineId = reader.ReadStringNull();
            IpAddress = reader.ReadStringNull();
            TerminalId = reader.ReadInt32();
        }

        public void Write(IWriter writer)
        {
            writer.WriteStringNull(MachineId);
            writer.WriteStringNull(IpAddress);
            writer.WriteInt32(TerminalId);
        }
    }
}
