/*
 * Hands out SqlConnection objects for the global database, or for one group or location chosen by
 * Guid.
 */
using System;
using System.Data.SqlClient;

namespace Syrator.Data.Legacy
{
    public interface ILegacyDatabaseConnectionFactory
    {
        SqlConnection GetGlobalDatabaseConnection();
        SqlConnection GetGroupDatabaseConnection(Guid groupId);
        SqlConnection GetLocationDatabaseConnection(Guid locationId);
    }
}
