/*
 * Identifies a terminal by id, machine id and IP address string.
 */
namespace Syrator.InStoreFrontendService.Contracts.Session
{
    public class BackupEndpointDetails
    {
        public string MachineId { get; set; }

        public string IpAddress { get; set; }

        public int TerminalId { get; set; }
    }
}
