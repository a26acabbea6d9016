using System;
using System.Collections.Generic;
using Syrator.SDFMaintenanceUtility.Common.Models;

namespace Syrator.SDFMaintenanceUtility.Core.Services
{
    /// <summary>
    /// Each call opens and disposes its own database context, so calls never share state. Errors
    /// are logged and then rethrown to the caller.
    /// </summary>
    public interface IJournalService
    {
        /// <summary>
        /// Gets the journal from a sdf file.
        /// </summary>
        /// <param name="databaseName">Filename for the SDF File</param>
        /// <returns>A Journal object.</returns>
        List<JournalEntry> GetJournal(string databaseName);

        /// <summary>
        /// Gets the LocationId from a specified SDF file.
        /// </summary>
        /// <param name="databaseName">Filename for the SDF File</param>
        /// <returns>A Guid that represents the locationId from the SDF file.</returns>
        Guid GetLocationId(string databaseName);
    }
}
