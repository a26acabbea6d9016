/*
 * Kills the processes that match a name.
 */
namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IKillProcesses
    {
        void KillNamedProcesses(string processName);
    }
}
