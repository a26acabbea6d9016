/*
 * Looks up per-group and per-location database names stored in the Group and Location tables of
 * the global database. The constructor checks the connection string once. Each public lookup
 * passes a table name to one of two private helpers, which open a fresh connection for every call
 * and dispose it before returning. Single lookups return null when no row matches, while the bulk
 * lookups read every row into a new dictionary keyed by Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Syrator.Data.Legacy
{
    public class LegacyDatabaseNameProvider : ILegacyDatabaseNameProvider
    {
        /// <summary>
        /// These names are spliced into the SQL text as bracketed identifiers, and the helpers
        /// receive no other table names.
        /// </summary>
        private const string GroupTable = "Group";
        private const string LocationTable = "Location";

        public string GlobalDatabaseConnectionString { get; }

        public LegacyDatabaseNameProvider(string globalDatabaseConnectionString)
        {
            // Null, empty and whitespace-only strings are rejected before the string is parsed.
            if (string.IsNullOrWhiteSpace(globalDatabaseConnectionString))
            {
                throw new ArgumentException(nameof(globalDatabaseConnectionString));
            }

            // This will throw an exception if the connection string is invalid.
            _ = new SqlConnectionStringBuilder(globalDatabaseConnectionString);

            GlobalDatabaseConnectionString = globalDatabaseConnectionString;
        }

        private string GetDatabaseName(Guid id, string tableName)
        {
            using (var conn = new SqlConnection(GlobalDatabaseConnectionString))
            using (var cmd = conn.CreateCommand())
            {
                conn.Open();

                cmd.CommandText = $"select [Database] from [dbo].[{tableName}] where Id = @Id";

                // The Guid is bound as a parameter that matches @Id in the query text.
                cmd.Parameters.Add(new SqlParameter("Id", id));

                // Only the first row is read, so several rows with the same Id still yield one
                // name.
                using (var dr = cmd.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (dr.Read())
                    {
                        // A NULL Database value makes GetString throw rather than return null.
                        return dr.GetString(0);
                    }
                }

                return null;
            }
        }

        private IDictionary<Guid, string> GetDatabaseNames(string tableName)
        {
            using (var conn = new SqlConnection(GlobalDatabaseConnectionString))
            using (var cmd = conn.CreateCommand())
            {
                conn.Open();

                cmd.CommandText = $"select [Id], [Database] from [dbo].[{tableName}]";

                var locationDictionary = new Dictionary<Guid, string>();

                using (var dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        var id = dr.GetGuid(0);
                        var databaseName = dr.GetString(1);
                        // Assigning through the indexer lets a later row with the same Id
                        // overwrite an earlier one, where Add would throw.
                        locationDictionary[id] = databaseName;
                    }

                    return locationDictionary;
                }
            }
        }

        public string GetGroupDatabaseName(Guid groupId)
        {
            return GetDatabaseName(groupId, GroupTable);
        }

        public IDictionary<Guid, string> GetGroupDatabaseNames()
        {
            return GetDatabaseNames(GroupTable);
        }

        public string GetLocationDatabaseName(Guid locationId)
        {
            return GetDatabaseName(locationId, LocationTable);
        }

        public IDictionary<Guid, string> GetLocationDatabaseNames()
        {
            return GetDatabaseNames(LocationTable);
        }
    }
}
