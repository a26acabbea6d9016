using System.Threading.Tasks;

namespace Syrator.Maintenance.WindowsService.Persistence
{
    /// <summary>
    /// Run before any repository access, so that queries find the tables and columns they expect.
    /// </summary>
    public interface ISchemaMigrator
    {
        /// <summary>
        /// Asynchronously ensures the needed tables and columns are available before the service runs
        /// </summary>
        Task EnsureSchemaIsCurrentAsync();
    }
}
