/*
 * Wraps System.Diagnostics.Process and exposes the underlying Value plus the handler properties.
 * RaiseExited can invoke the Exited handler directly, with no real process exiting.
 */
using System;
using System.Diagnostics;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IProcess : IDisposable
    {
        DataReceivedEventHandler ErrorDataReceived { get; set; }

        DataReceivedEventHandler OutputDataReceived { get; set; }

        EventHandler Exited { get; set; }

        bool EnableRaisingEvents { get; set; }
        
        Process Value { get; set; }

        void Kill();

        void RaiseExited(object sender, EventArgs e);
    }
}
