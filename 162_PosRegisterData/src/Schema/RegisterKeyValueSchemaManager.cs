/*
 * Configures the register's key-value database. The constructor registers every table the register
 * stores, each with its key type, entity type and any extra columns. Initialize creates the tables
 * and then runs a fixed migration. The column-name getters let repositories refer to the extra
 * columns by the same names used when the tables were created. Several entity types share the
 * InStoreSettings table: each CREATE is IF NOT EXISTS with identical columns, so the first one
 * creates the table and the rest are no-ops.
 */
using Microsoft.Extensions.Logging;
using Pos.Common.Data.Models;
using Pos.InStoreClientService;
using Pos.InStoreClientService.Data;
using Pos.Register.Data.Models;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using System;
using System.Collections.Generic;

namespace Pos.Register.Data.Schema
{
    public class RegisterKeyValueSchemaManager : KeyValueSchemaManager, IRegisterKeyValueSchemaManager
    {
        /// <summary>
        /// Used only in the warning logged when the migration fails.
        /// </summary>
        private const int CurrentVersion = 0;
        private const string LegacyIdColumn = "LegacyId";
        private const string ModifiedTimeColumn = "ModifiedTime";
        private const string LastUpdatedUpdate = "LastUpdated";
        private const string BusinessDateColumn = "BusinessDate";
        private const string EmployeeIdColumn = "EmployeeId";
        private const string IsDeletedColumn = "IsDeleted";
        private const string SequenceColumn = "Sequence";
        private const string StatusColumn = "Status";
        private const string SourceColumn = "Source";
        private const string SourceSequenceColumn = "SourceSequence";
        private const string TypeColumn = "Type";
        private const string TerminalIdColumn = "TerminalId";
        private const string OrderIdColumn = "OrderId";
        private const string CreatedTimeColumn = "CreatedTime";

        public RegisterKeyValueSchemaManager(ILogger<IKeyValueSchemaManager> logger)
          : this(logger, Constants.DatabaseFilename)
        {
        }

        public RegisterKeyValueSchemaManager(ILogger<IKeyValueSchemaManager> logger, string dbFileName)
          : base(logger, dbFileName)
        {
            // Definitions are registered in the constructor, so they are in place before anything
            // calls Initialize.
            BuildKeyValueTableDefinitions();
        }

        public override void Initialize()
        {
            // Tables are created before the migration runs, so InStoreSettings exists when the
            // migration deletes from it.
            base.Initialize();
            MigrateSchema();
        }

        private void BuildKeyValueTableDefinitions()
        {
            // One list shared by the three order tables. Each gets LegacyId as Integer and
            // ModifiedTime and LastUpdated as Text, all NOT NULL.
            var additionalColumns = new List<IColumn>() { new SQLiteColumn<int>(LegacyIdColumn, true), new SQLiteColumn<DateTime>(ModifiedTimeColumn, true), new SQLiteColumn<DateTime>(LastUpdatedUpdate, true), };

            AddTableDefinition<Guid, KitchenOrder24HourZalnenorModel>("KitchenOrders", additionalColumns);
            AddTableDefinition<Guid, RegisterOrder24HourZalnenorModel>("RegisterOrders", additionalColumns);
            AddTableDefinition<Guid, Pos.Register.DataPublisher.Data.Models.OrderPackageModel>("OrderPackages", additionalColumns);
            AddTableDefinition<string, RegisterConfiguration<string>>("RegisterConfigurations");
            // These four entity types share one table. All of them use a string key and the
            // default Id and Data columns, so the table has the same shape whichever is created
            // first.
            AddTableDefinition<string, InStoreSettings<string>>("InStoreSettings");
            AddTableDefinition<string, GroupSettings>("InStoreSettings");
            AddTableDefinition<string, Global.Settings.GlobalSettings>("InStoreSettings");
            AddTableDefinition<string, FeatureFlagModel>("InStoreSettings");
            AddTableDefinition<Guid, ClientSettingsModel>("ClientSettings");
            AddTableDefinition<Guid, IsfsOutboxModel>("IsfsOutbox");
            AddTableDefinition<Guid, PersistenceCommandsModel>("PersistenceCommands");


            var alertColumns = new List<IColumn>
            {
               new SQLiteColumn<int>("AlertId", true),
               new SQLiteColumn<DateTime>(CreatedTimeColumn, true)
            };
            // AlertNotifications uses AlertNotificationId as a Text key, with AlertId as Integer
            // and CreatedTime as Text, both required.
            AddTableDefinition<string, AlertNotificationModel>("AlertNotifications", "AlertNotificationId", "Data", alertColumns);
            AddTableDefinition<DateTime, LaborScheduleModel>("LaborSchedules");
            AddTableDefinition<Guid, LocationSettingsModel>("LocationSettings");
            AddTableDefinition<string, AwsConfigurationsModel>("AwsConfigurations");
            AddTableDefinition<int, Pos.InStoreTopology.Terminal>("InStoreTopology");

            var shiftColumns = new List<IColumn>()
            {
                new SQLiteColumn<DateTime>(BusinessDateColumn, true),
                new SQLiteColumn<int>(EmployeeIdColumn, true),
                new SQLiteColumn<bool>(IsDeletedColumn, true),
                new SQLiteColumn<DateTime>(ModifiedTimeColumn, true)
            };
            // Shifts names its key ShiftId and its value column Shift instead of Id and Data.
            AddTableDefinition<Guid, Pos.State.Labor.Shift>("Shifts", "ShiftId", "Shift", shiftColumns);
            AddTableDefinition<long, FutureDateOrderModel>("FutureDateOrders");

            // Type is the only optional journal column and is created as NULL; every other column
            // here is NOT NULL.
            var journalColumns = new List<IColumn>()
            {
                new SQLiteColumn<DateTime>(BusinessDateColumn, true),
                new SQLiteColumn<int>(SequenceColumn, true),
                new SQLiteColumn<JournalEntryStatus>(StatusColumn, true),
                new SQLiteColumn<int>(SourceColumn, true),
                new SQLiteColumn<int>(SourceSequenceColumn, true),
                new SQLiteColumn<Event>(TypeColumn, false),
                new SQLiteColumn<int>(TerminalIdColumn, true),
                new SQLiteColumn<int>(EmployeeIdColumn, true),
                new SQLiteColumn<long>(OrderIdColumn, true),
                new SQLiteColumn<DateTime>(CreatedTimeColumn, true),
                new SQLiteColumn<DateTime>(ModifiedTimeColumn, true)
            };
            // The entity type is string, so GetTableName(typeof(string)) resolves to Journals.
            AddTableDefinition<int, string>("Journals", "Id", "Data", journalColumns);

            var journalEventLogColumns = new List<IColumn>
            {
                new SQLiteColumn<DateTime>(BusinessDateColumn, true),
                new SQLiteColumn<Event>(TypeColumn, true),
                new SQLiteColumn<int>(SourceColumn, true),
                new SQLiteColumn<int>(SourceSequenceColumn, true),
                new SQLiteColumn<int>(TerminalIdColumn, true),
                new SQLiteColumn<DateTime>(CreatedTimeColumn, true)
            };
            // Here the value column is named Event rather than Data, and Type is required.
            AddTableDefinition<int, JournalEventLogModel>("JournalEventLogs", "Id", "Event", journalEventLogColumns);
            // The fingerprint templates and consent dates (186's fingerprint service), by employee id.
            AddTableDefinition<int, Pos.Synchronization.Fingerprint.FingerprintData>("Fingerprints");
        }

        /// <summary>
        /// These getters return the same constants used to build the column lists above, so queries
        /// built from them match the created columns.
        /// </summary>
        public string GetLastUpdatedColumnName()
        {
            return LastUpdatedUpdate;
        }

        public string GetLegacyIdColumnName()
        {
            return LegacyIdColumn;
        }

        public string GetModifiedTimeColumnName()
        {
            return ModifiedTimeColumn;
        }

        public string GetBusinessDateColumnName()
        {
            return BusinessDateColumn;
        }

        public string GetEmployeeIdColumnName()
        {
            return EmployeeIdColumn;
        }

        public string GetIsDeletedColumnName()
        {
            return IsDeletedColumn;
        }

        private void MigrateSchema()
        {
            // Both steps run in one transaction. If either throws, the rollback restores the
            // dropped table and the deleted rows, and the error is logged only as a warning.
            var transaction = Connection.BeginTransaction();
            try
            {
                // This runs on every Initialize; after the first run the drop finds nothing to
                // remove.
                DropTableIfExists("FeatureFlags");
                // Removes every InStoreSettings row except the one keyed 'Integrations', so
                // settings stored there under any other key do not survive an Initialize.
                ExecuteNonQuery("DELETE FROM InStoreSettings WHERE Id <> 'Integrations'");

                transaction.Commit();
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, $"Failed to migrate schema to Version {CurrentVersion}. Error: {ex.Message}");
                transaction.Rollback();
            }
        }
    }
}
