using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syrator.InStoreDataMesh.Contracts.ExcessCashAudit;
using Pos.Clients;
using Pos.Register.DataLake;
using Pos.State;
using Pos.State.Kitchen;
using Pos.State.TillManagement;
using Pos.Windows;

namespace Pos.Register.DalneTo
{
    /// <summary>
    /// Provides functionality for working the service state values used by the Register Application's DataFeed.
    /// </summary>
    internal interface IRegisterStateProvider
    {
        /// <summary>
        /// Gets the business date.
        /// </summary>
        DateTime BusinessDate { get; }

        /// <summary>
        /// Gets the register terminal id.
        /// </summary>
        int CurrentTerminalId { get; }

        /// <summary>
        /// Gets a value indicating whether this is the master terminal.
        /// </summary>
        bool IsMaster { get; }

        /// <summary>
        /// Gets a value indicating whether online ordering is enabled.
        /// </summary>
        bool IsOnlineOrderingEnabled { get; }

        /// <summary>
        /// Gets the location id.
        /// </summary>
        Guid LocationId { get; }

        /// <summary>
        /// Gets the cash drawer state.
        /// </summary>
        /// <returns>
        /// The cash drawer state.
        /// </returns>
        IReadOnlyDictionary<int, CashDrawerState> GetCashDrawerState();

        /// <summary>
        /// Gets the employee state.
        /// </summary>
        /// <returns>The employee state.</returns>
        IReadOnlyDictionary<int, EmployeeState> GetEmployeeState();

        /// <summary>
        /// Gets the excess cash notifications.
        /// </summary>
        /// <returns>
        /// The excess cash notifications.
        /// </returns>
        IReadOnlyList<ExcessCashNotification> GetExcessCashNotifications();

        /// <summary>
        /// Gets the item state.
        /// </summary>
        /// <returns>The item state.</returns>
        IReadOnlyDictionary<int, ItemState> GetItemState();

        /// <summary>
        /// Gets the kitchen orders.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        /// <returns>A list of kitchen orders.</returns>
        List<KitchenOrder> GetKitchenOrders(long orderId);

        /// <summary>
        /// Gets the kitchen queue.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The kitchen queue.</returns>
        KitchenQueue GetKitchenQueue(int id);

        /// <summary>
        /// Gets the kitchen queue to kitchen order lookup.
        /// </summary>
        /// <param name="orderId">The order Id.</param>
        /// <returns>A dicitonary containing the kitchen queue to kitchen order lookup.</returns>
        Dictionary<int, List<KitchenOrder>> GetKitchenQueueToKitchenOrderLookup(long orderId);

        /// <summary>
        /// Gets an order from the mesh.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The order.</returns>
        Order GetOrder(long id);

        /// <summary>
        /// Gets the orders.
        /// </summary>
        /// <param name="minEffectiveModifiedTime">The minimum modified time to retrieve.</param>
        /// <returns>A list of orders.</returns>
        IReadOnlyList<Order> GetOrders(DateTimeOffset? minEffectiveModifiedTime);

        /// <summary>
        /// Gets a party from the mesh.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The party.</returns>
        Party GetParty(long id);

        /// <summary>
        /// Gets the permission overrides.
        /// </summary>
        /// <returns>The permission overrides.</returns>
        IReadOnlyList<PermissionOverride> GetPermissionOverrides();

        /// <summary>
        /// Gets the skim events.
        /// </summary>
        /// <returns>A list of skim events.</returns>
        IReadOnlyList<SkimEvent> GetSkimEvents();

        /// <summary>
        /// Gets the terminal.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The terminal.</returns>
        Terminal GetTerminal(int id);

        /// <summary>
        /// Gets the tills.
        /// </summary>
        /// <returns>The tills.</returns>
        IReadOnlyDictionary<int, Till> GetTills();
    }
}
