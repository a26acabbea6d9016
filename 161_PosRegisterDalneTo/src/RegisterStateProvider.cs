/*
 * Gives data-feed consumers a read-only view of the register's live location state. Business date,
 * terminal identity, orders, parties, kitchen queues, drawers, employees, items and tills are read
 * through the injected POS Windows client, while permission overrides, skim events and excess-cash
 * notifications come from the other two providers. Most methods are single pass-through reads.
 * GetOrders does the one real computation: it keeps only orders whose own modification time or
 * kitchen bump activity falls after a cutoff, using the Utc helper to put every timestamp on UTC
 * before comparing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syrator.InStoreDataMesh.Contracts.ExcessCashAudit;
using Par.DalneTo.TerminalComponents;
using Pos.Clients;
using Pos.Register.DataLake;
using Pos.Security;
using Pos.Settings;
using Pos.State;
using Pos.State.Kitchen;
using Pos.Windows;

namespace Pos.Register.DalneTo
{
    internal class RegisterStateProvider : IDataFeedTerminalStateProvider, IRegisterStateProvider
    {
        #region Private Fields
        /// <summary>
        /// Source of the notification service whose permission overrides GetPermissionOverrides
        /// copies out on each call.
        /// </summary>
        private readonly IPermissionOverrideTrackerProvider _permissionOverrideTrackerProvider;
        private readonly IPosWindowsClient _posWindowsClient;
        /// <summary>
        /// One provider supplies both the skim events and the excess-cash notifications.
        /// </summary>
        private readonly ISkimExcessCashAuditProvider _skimExcessCashAuditProvider;
        #endregion Private Fields

        #region Public Properties
        /// <summary>
        /// Each expression-bodied property reads the client at the moment it is accessed, so two
        /// reads can differ if the underlying state changes in between.
        /// </summary>
        public DateTime BusinessDate => _posWindowsClient.ClientInterface.State.BusinessDate;
        public int CurrentTerminalId => _posWindowsClient.ClientInterface.CurrentTerminalId;
        public bool IsMaster => _posWindowsClient.IsMaster;
        public bool IsOnlineOrderingEnabled => _posWindowsClient.ClientInterface.State.OnlineOrderingEnabled;
        public Guid LocationId => _posWindowsClient.ClientInterface.LocationId;
        #endregion Public Properties

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="RegisterStateProvider"/> class.
        /// </summary>
        /// <param name="posWindowsClient">Service to provide access to state data.</param>
        /// <param name="permissionOverrideTrackerProvider">Service to provide access to permission override notification data.</param>
        [ExcludeFromCodeCoverage]
        public RegisterStateProvider(IPosWindowsClient posWindowsClient, 
                                     IPermissionOverrideTrackerProvider permissionOverrideTrackerProvider,
                                     ISkimExcessCashAuditProvider skimExcessCashAuditProvider)
        {
            // Each dependency is checked once here so later reads can dereference the fields
            // freely; a null argument throws ArgumentNullException naming that parameter.
            _posWindowsClient = posWindowsClient ?? throw new ArgumentNullException(nameof(posWindowsClient));
            _permissionOverrideTrackerProvider = permissionOverrideTrackerProvider ?? throw new ArgumentNullException(nameof(permissionOverrideTrackerProvider));
            _skimExcessCashAuditProvider = skimExcessCashAuditProvider ?? throw new ArgumentNullException(nameof(skimExcessCashAuditProvider));
        }
        #endregion Constructors

        #region Public Methods

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        DateTime IDataFeedTerminalStateProvider.GetBusinessDate()
        {
            // The explicit interface member answers with the same value as the public BusinessDate
            // property, just as GetIsPrimary answers with IsMaster.
            return BusinessDate;
        }

        /// <inheritdoc />
        public IReadOnlyDictionary<int, CashDrawerState> GetCashDrawerState()
        {
            // The data set's result is cast rather than converted, so the caller sees that same
            // object through the read-only interface; if it doesn't implement that interface the
            // cast throws InvalidCastException.
            return (IReadOnlyDictionary<int, CashDrawerState>)_posWindowsClient.ClientInterface.GetDataSet().GetCashDrawerState();
        }

        /// <inheritdoc />
        public IReadOnlyDictionary<int, EmployeeState> GetEmployeeState()
        {
            return (IReadOnlyDictionary<int, EmployeeState>)_posWindowsClient.ClientInterface.GetDataSet().GetEmployeeState();
        }

        /// <inheritdoc />
        public IReadOnlyList<ExcessCashNotification> GetExcessCashNotifications()
        {
            // ToList copies the provider's current sequence into a new list, so later additions on
            // the provider side don't show up in what the caller holds.
            return _skimExcessCashAuditProvider.ExcessCashNotifications.ToList();
        }

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        bool IDataFeedTerminalStateProvider.GetIsPrimary()
        {
            return IsMaster;
        }

        /// <inheritdoc />
        public IReadOnlyDictionary<int, ItemState> GetItemState()
        {
            return (IReadOnlyDictionary<int, ItemState>)_posWindowsClient.ClientInterface.GetDataSet().GetItemState();
        }

        /// <inheritdoc />
        public List<KitchenOrder> GetKitchenOrders(long orderId)
        {
            IList<KeyValuePair<int, KitchenQueueState>> queueCollection = _posWindowsClient.ClientInterface.State.GetKitchenQueueStates();
            List<KitchenOrder> kitchenOrders = new List<KitchenOrder>();

            // Kitchen orders from every queue are flattened into one sequence, so an order sent to
            // several queues yields one entry per queue, and an order in no queue yields an empty
            // list.
            foreach (KitchenOrder kitchenOrder in queueCollection.SelectMany(i => i.Value.KitchenOrders.Values))
            {
                if (kitchenOrder.OrderId == orderId)
                {
                    kitchenOrders.Add(kitchenOrder);
                }
            }

            return kitchenOrders;
        }

        /// <inheritdoc />
        public KitchenQueue GetKitchenQueue(int id)
        {
            LocationSettings settings = _posWindowsClient.ClientInterface.GetDataSet();
            return settings.KitchenQueues[id];
        }

        /// <inheritdoc />
        public Dictionary<int, List<KitchenOrder>> GetKitchenQueueToKitchenOrderLookup(long orderId)
        {
            return _posWindowsClient.ClientInterface.GetDataSet().GetKitchenOrders(orderId);
        }

        /// <inheritdoc />
        public Order GetOrder(long id)
        {
            ILocationState locationState = _posWindowsClient.ClientInterface.State;
            return locationState.Orders.GetById(id);
        }

        /// <inheritdoc />
        public Party GetParty(long id)
        {
            ILocationState locationState = _posWindowsClient.ClientInterface.State;
            return locationState.Parties.GetById(id);
        }

        /// <inheritdoc />
        public IReadOnlyList<Order> GetOrders(DateTimeOffset? minEffectiveModifiedTime)
        {
            // All orders are materialized into a fresh list first so entries can be removed below
            // without touching the state's own collection.
            List<Order> orders = _posWindowsClient.ClientInterface.State.Orders.Select(i => i.Value).ToList();

            // A null cutoff means no filtering, and every order in state is returned.
            if (minEffectiveModifiedTime == null)
                return orders;

            // Queue states are fetched once and reused for every order examined in the loop.
            IList<KeyValuePair<int, KitchenQueueState>> queueCollection = _posWindowsClient.ClientInterface.State.GetKitchenQueueStates();

            // Walking backwards lets RemoveAt drop the current entry without shifting the indexes
            // not yet visited.
            for (int i = orders.Count - 1; i >= 0; i--)
            {
                Order order = orders[i];

                // An order modified strictly after the cutoff is kept at once, while an equal time
                // falls through to the bump checks. Example: with a cutoff of 10:00Z, a
                // ModifiedTime of 09:00 with Unspecified kind reads as 09:00Z, so the order is not
                // kept yet.
                if (Utc(order.ModifiedTime) > minEffectiveModifiedTime)
                    continue;

                // Only this order's kitchen orders that have a bump time are gathered;
                // DateTime.MinValue stands for a bump time that was never set.
                KitchenOrder[] bumpTimeKitchenOrders = queueCollection.SelectMany(i => i.Value.KitchenOrders.Values)
                                                                      .Where(i => i.OrderId == order.Id && i.BumpTime != DateTime.MinValue)
                                                                      .ToArray();

                // Continuing the example, a kitchen order bumped at 10:30Z keeps the order even
                // though the order itself was last modified at 09:00Z.
                if (Array.Exists(bumpTimeKitchenOrders, i => i.BumpTime != DateTime.MinValue && Utc(i.BumpTime) > minEffectiveModifiedTime))
                    continue;

                // Item-level bumps after the cutoff also keep the order; items are read only from
                // the kitchen orders gathered above.
                if (bumpTimeKitchenOrders.SelectMany(i => i.Items).Any(i => i.BumpTime != DateTime.MinValue && Utc(i.BumpTime) > minEffectiveModifiedTime))
                    continue;

                // Reached only when neither the order nor any of its gathered kitchen orders or
                // items is later than the cutoff.
                orders.RemoveAt(i);
            }

            return orders;
        }

        public IReadOnlyList<PermissionOverride> GetPermissionOverrides()
        {
            // The notification service is fetched from the tracker provider on every call rather
            // than held in a field.
            Pos.Register.DataTracking.PermissionOverrides.IPermissionOverrideTrackingNotificationService notificationService = _permissionOverrideTrackerProvider.GetPermissionOverrideTrackingNotificationService();
            return notificationService.PermissionOverrides.ToList();
        }

        /// <inheritdoc />
        public IReadOnlyList<SkimEvent> GetSkimEvents()
        {
            return _skimExcessCashAuditProvider.SkimEvents.ToList();
        }

        /// <inheritdoc />
        public Terminal GetTerminal(int id)
        {
            return _posWindowsClient.ClientInterface.GetTerminals().GetById(id);
        }

        /// <summary>
        ///     Returns the contents of the Tills dictionary of the terminals state.
        /// </summary>
        /// <returns>A collection containing Till instances.</returns>
        public IReadOnlyDictionary<int, Till> GetTills()
        {
            // Unlike the other dictionary getters, Tills is returned as the data set exposes it,
            // without a cast.
            return _posWindowsClient.ClientInterface.GetDataSet().Tills;
        }
        #endregion Public Methods

        #region Helpers
        /// <summary>
        /// Brings a timestamp onto UTC so the comparisons in GetOrders line up with the
        /// DateTimeOffset cutoff.
        /// </summary>
        internal static DateTime Utc(DateTime dateTime)
        {
            switch (dateTime.Kind)
            {
                // Unspecified values are relabelled as UTC without shifting the clock time, so
                // 09:00 Unspecified becomes 09:00 UTC. Local values are converted using the
                // machine's offset, and UTC values pass through unchanged.
                case DateTimeKind.Unspecified: return DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
                case DateTimeKind.Local: return dateTime.ToUniversalTime();
                default: return dateTime;
            }
        }
        #endregion Helpers
    }
}
