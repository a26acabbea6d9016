/*
 * States of a terminal program, from not installed to a lost connection.
 */
namespace Syrator.Maintenance.WindowsService.Constants
{
    internal enum TerminalStatus
    {
        NotInstalled,
        Installed,
        NotRunning,
        RunningHeadless,
        Running,
        LostConnect
    }
}
