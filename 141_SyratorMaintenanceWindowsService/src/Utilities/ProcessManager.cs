/*
 * Wraps System.Diagnostics.Process lookups, starts and kills behind the three process interfaces.
 * The ProcessWrapper objects it returns belong to the caller.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Syrator.Maintenance.WindowsService.Interfaces;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// Finds, starts and ends processes of this machine.
    /// </summary>
    internal class ProcessManager : IGetProcess, IStartProcess, IKillProcesses
    {
        public IEnumerable<IProcess> GetProcessesByName(string processName)
            => Process.GetProcessesByName(processName).Select(p => new ProcessWrapper(p)).ToList();

        public IEnumerable<IProcess> GetProcessesByName(string processName, string machineName)
            => Process.GetProcessesByName(processName, machineName).Select(p => new ProcessWrapper(p)).ToList();

        /// <summary>
        /// Process.Start returns null when no new process is started, and Wrap passes that null
        /// through.
        /// </summary>
        public IProcess Start(string fileName, string arguments) => Wrap(Process.Start(fileName, arguments));

        public IProcess Start(ProcessStartInfo processStartInfo) => Wrap(Process.Start(processStartInfo));

        public void KillNamedProcesses(string processName)
        {
            foreach (var process in Process.GetProcessesByName(processName))
            {
                // Each process is disposed after Kill. An exception from Kill stops the loop and
                // leaves later matches running.
                using (process)
                {
                    process.Kill();
                }
            }
        }

        private static IProcess Wrap(Process process) => process == null ? null : new ProcessWrapper(process);
    }
}
