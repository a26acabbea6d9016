/*
 * Finds processes by name, on the local machine or on a named machine, and returns them as
 * IProcess wrappers.
 */
using System.Collections.Generic;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IGetProcess
    {
        IEnumerable<IProcess> GetProcessesByName(string processName);

        IEnumerable<IProcess> GetProcessesByName(string processName, string machineName);
    }
}
