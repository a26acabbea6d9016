/*
 * One action that deals with terminal processes that have stopped responding.
 */
namespace Syrator.Maintenance.WindowsService.Interfaces
{
    internal interface IUnresponsiveProcessManager
    {
        void HandleUnresponsiveTerminalProcesses();
    }
}
