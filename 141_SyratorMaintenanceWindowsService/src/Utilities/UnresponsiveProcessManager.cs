/*
 * Checks every Register and Kitchen process. When one has a window that is not responding, it
 * kills every process of that name.
 */
using System.Diagnostics;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.Interfaces;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// Ends terminal processes (Register, Kitchen) whose window no longer responds.
    /// </summary>
    internal class UnresponsiveProcessManager : IUnresponsiveProcessManager
    {
        private readonly IKillProcesses _processKiller;
        private readonly ILogger<UnresponsiveProcessManager> _logger;

        public UnresponsiveProcessManager(IKillProcesses processKiller, ILogger<UnresponsiveProcessManager> logger)
        {
            _processKiller = processKiller;
            _logger = logger;
        }

        public void HandleUnresponsiveTerminalProcesses()
        {
            foreach (var name in new[] { TerminalConstants.RegisterProcessName, TerminalConstants.KitchenProcessName })
            {
                foreach (var process in Process.GetProcessesByName(name))
                {
                    using (process)
                    {
                        // Responding reports true for a process with no main window, so only
                        // windowed processes can trigger a kill.
                        if (!process.Responding)
                        {
                            _logger.LogWarning($"{name} is not responding, ending it.");
                            // All processes of the name are killed at once, so the loop breaks.
                            // With two Register processes where the first hangs, both end and the
                            // check moves on to Kitchen.
                            _processKiller.KillNamedProcesses(name);
                            break;
                        }
                    }
                }
            }
        }
    }
}
