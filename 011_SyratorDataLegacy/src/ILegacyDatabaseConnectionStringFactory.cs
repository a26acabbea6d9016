/*
 * Supplies connection strings for the global database, or for one group or location picked by
 * Guid.
 */
using System;

namespace Syrator.Data.Legacy
{
    public interface ILegacyDatabaseConnectionStringFactory
    {
        string GetGlobalDatabaseConnectionString();
        string GetGroupDatabaseConnectionString(Guid groupId);
        string GetLocationDatabaseConnectionString(Guid locationId);
    }
}
