using Microsoft.Extensions.Logging;
using Pos.Register.DataTracking;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;
using Pos.State;

namespace Pos.Register.DataLake
{
    #region Public Interfaces

    /// <summary>
    /// Provides a DataSet instance which represents the current working data.
    /// </summary>
    public interface IDataSetProvider
    {
        /// <summary>
        /// Returns the data set the mappers read from; callers treat it as the current working
        /// state rather than a snapshot they own.
        /// </summary>
        DataSet GetDataSet();
    }

    /// <summary>
    /// Maps the data passed from the in-memory domain to the DTO contracts used for In-Store Data transmission.
    /// </summary>
    public interface IInStoreDataMapper
    {
        /// <summary>
        /// Map the Order objects to DataLake DTO Orders
        /// </summary>
        List<Syrator.InStoreDataMesh.Contracts.Order> MapOrders(IEnumerable<Order> orders, IEnumerable<KitchenQueueState> kitchenQueues);

        /// <summary>
        /// Map the PermissionOverride objects to DataLake DTO PermissionOverrides
        /// </summary>
        List<Syrator.InStoreDataMesh.Contracts.PermissionOverride> MapPermissionOverrides(IEnumerable<PermissionOverride> permissionOverrides);

        /// <summary>
        /// Map the Party objects to DataLake DTO Parties
        /// </summary>
        List<Syrator.InStoreDataMesh.Contracts.Party> MapParties(IEnumerable<Party> parties);

        /// <summary>
        /// Map the Till objects to DataLake DTO Tills
        /// </summary>
        List<Syrator.InStoreDataMesh.Contracts.Till> MapTills(IEnumerable<Till> tills);

        /// <summary>
        /// Map the CashDrawerState objects to DataLake DTO CashDrawers
        /// </summary>
        List<Syrator.InStoreDataMesh.Contracts.CashDrawer> MapCashDrawers(IDictionary<int, CashDrawerState> cashDrawers);

        /// <summary>
        /// Map the EmployeeState objects to DataLake DTO Employees
        /// </summary>
        List<Syrator.InStoreDataMesh.Contracts.Employee> MapEmployees(IDictionary<int, EmployeeState> employees);

        /// <summary>
        /// Map the ItemState objects to DataLake DTO Items
        /// </summary>
        List<Syrator.InStoreDataMesh.Contracts.Item> MapItems(IDictionary<int, ItemState> items);
    }

    /// <summary>
    /// Provides an instance of IPermissionOverrideTrackingNotificationService which can be used to handle
    /// post all PermissionOverride to DataLake
    /// </summary>
    public interface IPermissionOverrideTrackerProvider
    {
        /// <summary>
        /// Returns the notification service that carries permission overrides to the data lake; the
        /// tracking itself lives behind that interface, not in this provider.
        /// </summary>
        Pos.Register.DataTracking.PermissionOverrides.IPermissionOverrideTrackingNotificationService GetPermissionOverrideTrackingNotificationService();
    }

    /// <summary>
    /// Provides instances of DTO objects which match the DataLake schema.
    /// </summary>
    public interface ISkimExcessCashAuditProvider
    {
        /// <summary>
        /// Provides a list of Excess Cash Notifications that will be sent to DataLake
        /// </summary>
        List<Syrator.InStoreDataMesh.Contracts.ExcessCashAudit.ExcessCashNotification> ExcessCashNotifications { get; }

        /// <summary>
        /// Provides a list of Skim Event that will be sent to DataLake
        /// </summary>
        List<Syrator.InStoreDataMesh.Contracts.ExcessCashAudit.SkimEvent> SkimEvents { get; }
    }

    #endregion
}
