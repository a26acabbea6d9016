/*
 * Checks that InStoreDataProvider builds a snapshot that holds only the data types the options ask
 * for. A single Host object serves as the data set, the skim-audit source and the override-tracker
 * source. Tills are mapped through InStoreDataMapper into the contracts' Till, and skim events
 * come from the host's own list. Kinds that were not requested stay null rather than empty.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Register.DataLake;
using Pos.Register.DataTracking.PermissionOverrides;
using Pos.State;
using Pos.State.TillManagement;
using Contracts = Syrator.InStoreDataMesh.Contracts;
using Syrator.InStoreDataMesh.Contracts.ExcessCashAudit;
using Syrator.InStoreDataMesh.TerminalComponents;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's in-store data snapshot (163) over its own AutoMapper profiles.</summary>
    public class DataLakeTests
    {
        /// <summary>
        /// Passed to the provider three times, so its DataSet, its one skim of 200 at till 7 and
        /// its absent override service are all the provider sees.
        /// </summary>
        private sealed class Host : IDataSetProvider, ISkimExcessCashAuditProvider, IPermissionOverrideTrackerProvider
        {
            public DataSet DataSet = new DataSet();
            public DataSet GetDataSet() => DataSet;
            public List<ExcessCashNotification> ExcessCashNotifications { get; } = new List<ExcessCashNotification>();
            public List<SkimEvent> SkimEvents { get; } = new List<SkimEvent> { new SkimEvent { TillNumber = 7, SkimAmount = 200m } };
            /// <summary>
            /// No notification service is handed out, and no test asks for permission overrides.
            /// </summary>
            public IPermissionOverrideTrackingNotificationService GetPermissionOverrideTrackingNotificationService() => null;
        }

        [Fact]
        public void Snapshot_HoldsTheRequestedTillsAndSkims()
        {
            var register = new Host();
            // With these constructor arguments the mapped till reports IsVirtual and no cash
            // drawer, as the assertions below check.
            var till = new Till(7, 0, 1, false) { OwnerEmployeeId = 12 };
            // The mapper turns this paid-out entry into one transaction audit of the Payable petty
            // account type.
            till.PaidInOuts.Add(new PaidOut { Number = 1, Amount = 5m, Description = "Ice" });
            register.DataSet.Tills.Add(7, till);
            var provider = new InStoreDataProvider(register, register, new InStoreDataMapper(), register, NullLogger<InStoreDataProvider>.Instance);

            // The flags combine bitwise, so only tills and skim events are gathered.
            InStoreDataSnapshot snapshot = provider.GenerateSnapshot(new InStoreDataSnapshotOptions { DataTypes = InStoreDataTypes.Tills | InStoreDataTypes.SkimEvents });

            Contracts.Till mapped = Assert.Single(snapshot.Tills);
            Assert.Equal(7, mapped.Number);
            Assert.True(mapped.IsVirtual);
            Assert.Null(mapped.CashDrawerId);
            Assert.Equal(12, mapped.OwnerEmployeeId);
            Assert.Equal(Contracts.PettyAccountType.Payable, Assert.Single(mapped.TransactionAudits).PettyAccountType);
            Assert.Equal(200m, Assert.Single(snapshot.SkimEvents).SkimAmount);
            // Employees and overrides were not requested, so they are left null.
            Assert.Null(snapshot.Employees);
            Assert.Null(snapshot.PermissionOverrides);
        }

        [Fact]
        public void Snapshot_OfCashDrawersAndSkimsHoldsNoPermissionOverrides()
        {
            var register = new Host();
            var provider = new InStoreDataProvider(register, register, new InStoreDataMapper(), register, NullLogger<InStoreDataProvider>.Instance);

            // The data set has no tills or drawers, yet CashDrawers comes back non-null because it
            // was requested, while the unrequested overrides stay null.
            InStoreDataSnapshot snapshot = provider.GenerateSnapshot(new InStoreDataSnapshotOptions { DataTypes = InStoreDataTypes.CashDrawers | InStoreDataTypes.SkimEvents });

            Assert.NotNull(snapshot.CashDrawers);
            Assert.Single(snapshot.SkimEvents);
            Assert.Null(snapshot.PermissionOverrides);
        }
    }
}
