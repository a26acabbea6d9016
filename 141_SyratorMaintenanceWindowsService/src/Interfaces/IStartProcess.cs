/*
 * Starts a process from a file name and arguments, either of which may be null, or from a
 * ProcessStartInfo, and returns an IProcess wrapper.
 */
using System.Diagnostics;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IStartProcess
    {
        IProcess Start(string? fileName, string? arguments);

        IProcess Start(ProcessStartInfo processStartInfo);
    }
}
