/*
 * Forwards a Process's exit and output events to settable handler properties. Kill, Dispose and
 * EnableRaisingEvents pass straight through to the process.
 */
using System;
using System.Diagnostics;
using Syrator.Maintenance.WindowsService.Interfaces;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// IProcess over a System.Diagnostics.Process; the handlers set on it are called by the process's events.
    /// </summary>
    internal sealed class ProcessWrapper : IProcess
    {
        public ProcessWrapper(Process process)
        {
            Value = process;
            // The lambdas read the properties when the event fires, so handlers assigned after
            // construction are still called. Exited fires only once EnableRaisingEvents is true.
            process.Exited += (s, e) => RaiseExited(s, e);
            process.OutputDataReceived += (s, e) => OutputDataReceived?.Invoke(s, e);
            process.ErrorDataReceived += (s, e) => ErrorDataReceived?.Invoke(s, e);
        }

        /// <summary>
        /// This is a plain property, so assigning a handler replaces the previous one rather than
        /// adding to it.
        /// </summary>
        public DataReceivedEventHandler ErrorDataReceived { get; set; }

        public DataReceivedEventHandler OutputDataReceived { get; set; }

        public EventHandler Exited { get; set; }

        public bool EnableRaisingEvents
        {
            get => Value.EnableRaisingEvents;
            set => Value.EnableRaisingEvents = value;
        }

        public Process Value { get; set; }

        public void Kill() => Value.Kill();

        public void RaiseExited(object sender, EventArgs e) => Exited?.Invoke(sender, e);

        public void Dispose() => Value.Dispose();
    }
}
