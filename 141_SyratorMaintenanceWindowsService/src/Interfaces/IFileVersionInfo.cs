/*
 * Abstraction over FileVersionInfo lookups, so version reads can be substituted.
 */
using System.Diagnostics;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IFileVersionInfo
    {
        FileVersionInfo GetVersionInfo(string fileName);
    }
}
