using System.Collections.Generic;
using Syrator.InStoreDataMesh.Contracts.ExcessCashAudit;
using Pos.State;
using STATE = Pos.State;
using VERSION1 = Par.DalneTo.Models.Version1;

namespace Pos.Register.DalneTo.Mappers
{
    /// <summary>
    /// Converts register state and data mesh contracts into the version 1 feed models. It is
    /// registered as a singleton, so one instance serves all callers.
    /// </summary>
    internal interface IDalneToMapper
    {
        /// <summary>
        /// Maps the cash drawer.
        /// </summary>
        /// <param name="stateCashDrawer">The state cash drawer.</param>
        /// <returns>A cash drawer.</returns>
        VERSION1.CashDrawer MapCashDrawer(KeyValuePair<int, CashDrawerState> stateCashDrawer);

        /// <summary>
        /// Maps the employee.
        /// </summary>
        /// <param name="stateEmployee">The state employee.</param>
        /// <returns>An employee.</returns>
        VERSION1.Employee MapEmployee(KeyValuePair<int, EmployeeState> stateEmployee);

        /// <summary>
        /// Maps an <see cref="ExcessCashNotification"/> message to a data feed ExcessCashNotification message.
        /// </summary>
        /// <param name="isdmNotification">The excess cash notification sent from the Back Office.</param>
        /// <returns>
        /// A new mapped ExcessCashNotification.
        /// </returns>
        VERSION1.ExcessCashNotification MapExcessCashNotification(ExcessCashNotification isdmNotification);

        /// <summary>
        /// Maps the item.
        /// </summary>
        /// <param name="stateItem">The state item.</param>
        /// <returns>An item.</returns>
        VERSION1.Item MapItem(KeyValuePair<int, ItemState> stateItem);

        /// <summary>
        /// Maps an order.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <returns>An order.</returns>
        VERSION1.Order MapOrder(STATE.Order order);

        /// <summary>
        /// Maps the permission override.
        /// </summary>
        /// <param name="stateOverride">The state override.</param>
        /// <returns>The permission override.</returns>
        VERSION1.PermissionOverride MapPermissionOverride(STATE.PermissionOverride stateOverride);

        /// <summary>
        /// Maps the skim event.
        /// </summary>
        /// <param name="isdmSkimEvent">The isdm skim event.</param>
        /// <returns>The skim event.</returns>
        VERSION1.SkimEvent MapSkimEvent(SkimEvent isdmSkimEvent);

        /// <summary>
        /// Maps the till.
        /// </summary>
        /// <param name="stateTill">The state till.</param>
        /// <returns>A till.</returns>
        VERSION1.Till MapTill(KeyValuePair<int, Till> stateTill);
    }
}
