/*
 * Runs the SqlCommand parameter helpers and the legacy group connection-string factory without
 * opening a connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Syrator.Data.Legacy;
using Syrator.Extensions.SqlClient;
using Xunit;

namespace Enterprise.Tests.Extensions
{
    /// <summary> What runs without a SQL Server: parameters and connection strings. </summary>
    public class SqlClientTests
    {
        /// <summary>
        /// Counts how often the factory asks for a group database name; for Guid.Empty it returns
        /// null, meaning no such group.
        /// </summary>
        private class NameProvider : ILegacyDatabaseNameProvider
        {
            public int GroupLookups;

            public string GlobalDatabaseConnectionString => "Data Source=127.0.0.1;Initial Catalog=Global;Integrated Security=True";

            public string GetGroupDatabaseName(Guid groupId)
            {
                GroupLookups++;
                return groupId == Guid.Empty ? null : "Group_" + groupId.ToString("N");
            }

            public IDictionary<Guid, string> GetGroupDatabaseNames() => new Dictionary<Guid, string>();

            public string GetLocationDatabaseName(Guid locationId) => null;

            public IDictionary<Guid, string> GetLocationDatabaseNames() => new Dictionary<Guid, string>();
        }

        [Fact]
        public void ParametersMapSentinelsToNullAndListsToTables()
        {
            // Each call appends one parameter, so indices 0 to 4 follow the call order below.
            var command = new SqlCommand()
                .AddParameter(DateTime.MinValue)
                .AddParameter(Guid.Empty)
                .AddParameterNull(-1, -1)
                .AddParameterNull(0, -1)
                .AddParameter(new List<int> { 1, 2 });

            Assert.Equal(DBNull.Value, command.Parameters[0].Value);
            Assert.Equal(DBNull.Value, command.Parameters[1].Value);
            // AddParameterNull(-1, -1) gives null because the value equals the second argument;
            // (0, -1) keeps 0 on the next line.
            Assert.Equal(DBNull.Value, command.Parameters[2].Value);
            Assert.Equal(0, command.Parameters[3].Value);
            Assert.Equal(SqlDbType.Structured, command.Parameters[4].SqlDbType);
            // The two-element list becomes a structured table parameter with one row per element.
            Assert.Equal(2, ((DataTable)command.Parameters[4].Value).Rows.Count);
        }

        [Fact]
        public void GroupConnectionStringsUseTheGroupCatalog()
        {
            var provider = new NameProvider();
            var factory = new LegacyDatabaseConnectionStringFactory(provider);
            var groupId = Guid.NewGuid();

            // The string is parsed back so its catalog and server can be compared one by one.
            var builder = new SqlConnectionStringBuilder(factory.GetGroupDatabaseConnectionString(groupId));
            Assert.Equal("Group_" + groupId.ToString("N"), builder.InitialCatalog);
            Assert.Equal("127.0.0.1", builder.DataSource);

            // An unknown group is refused, and the miss is remembered.
            Assert.Throws<ArgumentException>(() => factory.GetGroupDatabaseConnectionString(Guid.Empty));
            Assert.Throws<ArgumentException>(() => factory.GetGroupDatabaseConnectionString(Guid.Empty));
            // Three lookups were made, but the provider counted only two: the real group and the
            // first Guid.Empty; the repeated miss never reached the provider.
            Assert.Equal(2, provider.GroupLookups);
        }
    }
}
