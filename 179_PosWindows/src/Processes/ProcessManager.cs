/*
 * Starts a process for IStartProcess callers after logging its file name and arguments; a null
 * logger only skips the log entry.
 */
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Processes
{
    public class ProcessManager : IStartProcess
    {
        private readonly ILogger<ProcessManager> _logger;

        public ProcessManager(ILogger<ProcessManager> logger)
        {
            _logger = logger;
        }

        public Process Start(ProcessStartInfo processStartInfo)
        {
            _logger?.LogInformation($"Starting {processStartInfo.FileName} {processStartInfo.Arguments}");
            return Process.Start(processStartInfo);
        }
    }
}
