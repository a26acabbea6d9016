using System.Diagnostics;

namespace Pos.Windows.Processes
{
    /// <summary>
    /// Starts a process, behind an interface so the upgrade task's installer run can be substituted.
    /// </summary>
    public interface IStartProcess
    {
        Process Start(ProcessStartInfo processStartInfo);
    }
}
