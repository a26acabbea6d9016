/*
 * Defines what the register calls to keep an external kitchen system in step with its orders.
 * Implementations receive their settings, logger and optional handlers through Initialize, and are
 * handed orders, order ids or state events through the other calls.
 */
namespace Pos
{
    using System.Collections.Generic;
    using global::Hardware.Kitchen.Interfaces.External;
    using Microsoft.Extensions.Logging;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Events;
    using Pos.State.Ordering;
    using Syrator.Hardware.External.Interfaces;

    /// <summary>
    /// Sends the register's orders to an external kitchen system (027's ExternalKitchenManager).
    /// </summary>
    public interface IExternalKitchenManager
    {
        /// <summary>
        /// Only the location settings and the logger are required. The command processor, kitchen
        /// server and each handler parameter default to null when omitted.
        /// </summary>
        void Initialize(ILocationSettings locationSettings, ILogger logger, ICommandProcessor commandProcessor = null, IExternalKitchenServer kitchenServer = null, IModifierKitchenHandler modifierKitchenHandler = null, IItemKitchenHandler itemKitchenHandler = null, IOrderKitchenHandler orderKitchenHandler = null, IComboKitchenHandler comboKitchenHandler = null);

        void CloseOrder(Order order);

        void DeleteItems(DataSet state, Order order, IdList orderEntryIds);

        void NameOrder(Order order, string name);

        void SetOrderDestination(int orderId, Destination destination);

        void TotalOrder(ILocationSettings locationSettings, Order order, OrderItems orderItems, int sendNumber, int employeeId, string orderName, int terminalNumber);

        void ProcessEvent(EventBase request, IState dataSet, IState preModifiedState);
    }
}
