/*
 * Implements IDalneToMapper as a single entry point that hands each conversion to a static
 * per-type mapper. Most conversions need only their argument. Order mapping alone reads the
 * register state provider, gathering the order's party, kitchen orders, location and business date
 * into a context before the order mapper runs. The provider is fixed at construction and shared by
 * every order mapping.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Par.DalneTo.Models.Version1;
using Pos.State;
using Order = Par.DalneTo.Models.Version1.Order;
using PermissionOverride = Par.DalneTo.Models.Version1.PermissionOverride;
using Till = Par.DalneTo.Models.Version1.Till;

namespace Pos.Register.DalneTo.Mappers
{
    using CashDrawer = Par.DalneTo.Models.Version1.CashDrawer;
    using Employee = Par.DalneTo.Models.Version1.Employee;
    using Item = Par.DalneTo.Models.Version1.Item;
    internal class DalneToMapper
        : IDalneToMapper
    {
        /// <summary>
        /// Source of party, kitchen order, location and business date data; only order mapping
        /// reads it.
        /// </summary>
        private readonly IRegisterStateProvider _stateProvider;

        [ExcludeFromCodeCoverage]
        public DalneToMapper(IRegisterStateProvider stateProvider)
        {
            // Rejecting null here lets CreateOrderMappingContext use the provider without its own
            // check.
            _stateProvider = stateProvider
                ?? throw new ArgumentNullException(nameof(stateProvider));
        }

        /// <summary>
        /// Builds the context OrderMapper needs; the party must exist, while the kitchen orders are
        /// passed on however the provider returns them.
        /// </summary>
        internal OrderMappingContext CreateOrderMappingContext(Pos.State.Order order)
        {
            var party = _stateProvider.GetParty(order.PartyId);
            // A missing party stops the mapping with InvalidOperationException naming the party
            // ID, so no order is produced without one.
            if (party is null)
            {
                throw new InvalidOperationException($"Party ID {order.PartyId} not found.");
            }

            var kitchenOrders = _stateProvider.GetKitchenOrders(order.Id);
            return new OrderMappingContext(
                order,
                party,
                kitchenOrders,
                _stateProvider.LocationId,
                _stateProvider.BusinessDate);
        }

        [ExcludeFromCodeCoverage]
        public CashDrawer MapCashDrawer(KeyValuePair<int, CashDrawerState> stateCashDrawer) =>
            CashDrawerMapper.MapCashDrawer(stateCashDrawer);

        [ExcludeFromCodeCoverage]
        public Employee MapEmployee(KeyValuePair<int, EmployeeState> stateEmployee) =>
            EmployeeMapper.MapEmployee(stateEmployee);

        [ExcludeFromCodeCoverage]
        public ExcessCashNotification MapExcessCashNotification(Syrator.InStoreDataMesh.Contracts.ExcessCashAudit.ExcessCashNotification isdmNotification) =>
            ExcessCashNotificationMapper.MapExcessCashNotification(isdmNotification);

        [ExcludeFromCodeCoverage]
        public Item MapItem(KeyValuePair<int, ItemState> stateItem) =>
            ItemMapper.MapItem(stateItem);

        [ExcludeFromCodeCoverage]
        public PermissionOverride MapPermissionOverride(Pos.State.PermissionOverride stateOverride) =>
            PermissionOverrideMapper.MapPermissionOverride(stateOverride);

        /// <summary>
        /// The context is built first, so a missing party throws before OrderMapper is called.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public Order MapOrder(Pos.State.Order order) => OrderMapper.MapOrder(CreateOrderMappingContext(order));

        [ExcludeFromCodeCoverage]
        public SkimEvent MapSkimEvent(Syrator.InStoreDataMesh.Contracts.ExcessCashAudit.SkimEvent isdmSkimEvent) =>
            SkimEventMapper.MapSkimEvent(isdmSkimEvent);

        [ExcludeFromCodeCoverage]
        public Till MapTill(KeyValuePair<int, Pos.State.Till> stateTill) =>
            TillMapper.MapTill(stateTill);
    }
}
