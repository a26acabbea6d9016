using System.Threading.Tasks;
using Syrator.Maintenance.WindowsService.Configurations;

namespace Syrator.Maintenance.WindowsService.Persistence
{
    /// <summary>
    /// Get returns a single configuration and Upsert inserts or updates it, so repeated saves
    /// replace it rather than add another.
    /// </summary>
    public interface IConfigurationRepository
    {
        /// <summary>
        /// Asynchronously retrieves the <see cref="MaintenanceServiceConfiguration"/> from the database
        /// </summary>
        /// <returns>
        /// A Task that represents the asynchronous operation, with a value of the retrieved <see cref="MaintenanceServiceConfiguration"/>.
        /// </returns>
        Task<MaintenanceServiceConfiguration> GetMaintenanceServiceConfigurationAsync();

        /// <summary>
        /// Asynchronously Inserts or Updates a <see cref="MaintenanceServiceConfiguration"/>
        /// </summary>
        /// <param name="configuration">The client's <see cref="MaintenanceServiceConfiguration"/>.</param>
        Task UpsertMaintenanceServiceConfigurationAsync(MaintenanceServiceConfiguration configuration);
    }
}
