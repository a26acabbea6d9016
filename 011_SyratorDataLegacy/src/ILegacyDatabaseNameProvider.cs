/*
 * Exposes the global database connection string and maps group or location Guids to database
 * names, one at a time or as a whole dictionary.
 */
using System;
using System.Collections.Generic;

namespace Syrator.Data.Legacy
{
    public interface ILegacyDatabaseNameProvider
    {
        string GlobalDatabaseConnectionString { get; }
        string GetGroupDatabaseName(Guid groupId);
        IDictionary<Guid, string> GetGroupDatabaseNames();
        string GetLocationDatabaseName(Guid locationId);
        IDictionary<Guid, string> GetLocationDatabaseNames();
    }
}
