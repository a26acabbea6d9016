/*
 * Tracks the register's current order in a shared OrderManager and keeps it in step with the
 * current party. CreateNew reuses an untouched order or asks the client interface for a new one,
 * MoveNext and MovePrevious step through the current lane's orders by creation time, and each of
 * them ends in SetCurrent. SetCurrent first asks PartyController to switch to the order's party,
 * then stores the order and raises CurrentOrderChanged. PartyController.SetCurrent calls back into
 * SetCurrent, and the _settingOrder flag turns that nested call into a no-op. A connectivity
 * change re-locks the current party.
 */
using System;
using System.Linq;
using Pos.Client;
using Pos.Clients;
using Pos.State;
using Pos.Windows.Exceptions;

namespace Pos.Windows
{
    public static class OrderController
    {
        /// <summary>
        /// Holds CurrentOrder and CurrentSeat for the whole class; it is created once in the static
        /// constructor and read and written by every member below.
        /// </summary>
        public static OrderManager OrderManager;

        /// <summary>
        /// The order that was current before the most recent successful change; a change from no
        /// order leaves it as it was.
        /// </summary>
        private static Order _lastOrder;

        /// <summary>
        /// Set while SetCurrent is switching the party, so the nested SetCurrent that arrives from
        /// PartyController returns true without doing anything.
        /// </summary>
        private static bool _settingOrder;


        /// <summary>
        /// Runs on first use of OrderController, so PosWindowsClient.Instance and its
        /// ConnectivityViewModel must already exist by then.
        /// </summary>
        static OrderController()
        {
            OrderManager = new OrderManager();
            PosWindowsClient.Instance.ConnectivityViewModel.ConnectionChanged += ConnectivityController_ConnectionChanged;
        }

        public static Order LastOrder
        {
            get { return _lastOrder; }
        }

        private static void ConnectivityController_ConnectionChanged(object sender, EventArgs e)
        {
            RefreshCurrent();
        }

        /// <summary>
        /// Lane 0 means the terminal's current lane, and the pickup time and customer fields are
        /// left empty.
        /// </summary>
        public static bool CreateNew(bool suppressErrors, bool isLoggingIn = false)
        {
            return CreateNew(suppressErrors, 0, DateTime.MinValue, String.Empty, String.Empty, String.Empty, isLoggingIn);
        }

        public static bool CreateNew(bool suppressErrors, int laneId, DateTime pickupTime, string customerName, string customerPhone, string customerEmail, bool isLoggingIn)
        {
            ClientInterface clientInterface = PosWindowsClient.ClientInterface;

            Employee currentEmployee = clientInterface.CurrentEmployee;
            bool isEmployeeTraining = (currentEmployee != null && clientInterface.IsEmployeeTraining(currentEmployee.Id));


            Order currentOrder = OrderManager.CurrentOrder;
            // A checked-out self-banking employee is always told to undo the checkout, even when
            // suppressErrors is true.
            if ((clientInterface.IsCurrentEmployeeSelfBanking() && clientInterface.IsCurrentEmployeeCheckedOut()))
            {
                PosClientMessageBox.Show(Resources.UserMessages.YouMustUndoCheckout);
                return false;
            }
            // Refuses when the register already shows an untouched, non-future order in the same
            // training mode whose party holds only that order, since a new one would add nothing;
            // the result is false.
            if (currentOrder != null &&
                currentOrder.Training == isEmployeeTraining &&
                currentOrder.IsNewOrder &&
                currentOrder.FutureOrder == null &&
                clientInterface.Parties.GetById(currentOrder.PartyId).Orders.Count == 1)
            {
                if (!suppressErrors)
                {
                    PosClientMessageBox.Show(Resources.UserMessages.OnNewOrder);
                }
                return false;
            }

            long newId = 0;
            // Reading CurrentLaneId can throw a ClientException, which ends the call with false.
            if (laneId == 0)
            {
                try
                {
                    laneId = clientInterface.CurrentLaneId;
                }
                catch (ClientException e)
                {
                    if (!suppressErrors)
                    {
                        PosClientMessageBox.Show(e.Message);
                    }
                    return false;
                }
            }

            bool employeeTraining = (currentEmployee != null && clientInterface.IsEmployeeTraining(currentEmployee.Id));

            Party currentParty = null;
            // Under the client lock, looks for a party that is new on this terminal in the same
            // training mode and reuses its first order when the lane matches. Example: such a
            // party exists on lane 3; with laneId 3 its order id becomes newId, with laneId 5
            // newId stays 0 and a fresh order is requested.
            lock (clientInterface.LockObject)
            {
                currentParty = clientInterface.Parties.Values.FirstOrDefault(i => i.IsNew(clientInterface.CurrentTerminalId) && i.Training == employeeTraining);
                if (currentParty != null && currentParty.Orders.Values.First().LaneId == laneId)
                {
                    newId = currentParty.Orders.Values.First().Id;
                }
            }

            if (newId == 0)
            {
                try
                {
                    // Asks the client interface for a new order and takes the id it returns.
                    newId = clientInterface.NewOrder(laneId, pickupTime, customerName, customerPhone, customerEmail);
                }
                catch (ClientException e)
                {
                    if (!suppressErrors)
                    {
                        PosClientMessageBox.Show(e.Message);
                    }
                    return false;
                }
            }

            Order newOrder = null;
            lock (clientInterface.LockObject)
            {
                 newOrder = clientInterface.Orders.GetById(newId);
            }
            // Passes true as suppressErrors, so a refused party lock is never shown here whatever
            // the caller asked for.
            return SetCurrent(newOrder, true, isLoggingIn);
        }

        public static Order GetCurrent()
        {
            return OrderManager.CurrentOrder;
        }

        /// <summary>
        /// A new order counts as the newest one, and when the current order is not in the lane's
        /// list the call returns false without a message.
        /// </summary>
        public static bool MoveNext()
        {
            if (OrderManager.CurrentOrder == null)
            {
                PosClientMessageBox.Show(Resources.UserMessages.NoCurrentOrder);
                return false;
            }
            if (OrderManager.CurrentOrder.IsNewOrder)
            {
                PosClientMessageBox.Show(Resources.UserMessages.OnNewestOrder);
                return false;
            }

            ClientInterface clientInterface = PosWindowsClient.ClientInterface;
            var currentTerminal = (OrderingTerminal)clientInterface.Terminals.GetById(clientInterface.CurrentTerminalId);
            OrderList ordersByCreatedTime = clientInterface.GetLaneState(clientInterface.CurrentLaneId).GetOrdersByCreatedTime();
            for (int i = 0; i < ordersByCreatedTime.Count; i++)
            {
                if (ordersByCreatedTime[i].Id == OrderManager.CurrentOrder.Id)
                {
                    // Example: with three orders and the current one at index 2 there is no next
                    // order, so the user sees OnNewestOrder.
                    if (i == ordersByCreatedTime.Count - 1)
                    {
                        PosClientMessageBox.Show(Resources.UserMessages.OnNewestOrder);
                        return false;
                    }
                    return SetCurrent(ordersByCreatedTime[i + 1], false, false);
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike MoveNext there is no new-order check, so a new order that appears in the lane's
        /// list can still step back to an older one.
        /// </summary>
        public static bool MovePrevious()
        {
            if (OrderManager.CurrentOrder == null)
            {
                PosClientMessageBox.Show(Resources.UserMessages.NoCurrentOrder);
                return false;
            }

            ClientInterface clientInterface = PosWindowsClient.ClientInterface;
            var currentTerminal = (OrderingTerminal)clientInterface.Terminals.GetById(clientInterface.CurrentTerminalId);
            OrderList ordersByCreatedTime = clientInterface.GetLaneState(clientInterface.CurrentLaneId).GetOrdersByCreatedTime();
            for (int i = 0; i < ordersByCreatedTime.Count; i++)
            {
                if (ordersByCreatedTime[i].Id == OrderManager.CurrentOrder.Id)
                {
                    if (i == 0)
                    {
                        PosClientMessageBox.Show(Resources.UserMessages.OnFirstOrder);
                        return false;
                    }
                    return SetCurrent(ordersByCreatedTime[i - 1], false, false);
                }
            }
            return false;
        }

        /// <summary>
        /// RelockParty does nothing unless the party is still PartyController's current party.
        /// </summary>
        private static void RefreshCurrent()
        {
            if (OrderManager.CurrentOrder != null)
            {
                PartyController.RelockParty(PosWindowsClient.ClientInterface.Parties.GetById(OrderManager.CurrentOrder.PartyId));
            }
        }

        public static void RefreshLane()
        {
            OrderManager.OnLaneTextChanged();
        }

        /// <summary>
        /// The public overload never suppresses errors from the party switch.
        /// </summary>
        public static bool SetCurrent(Order order, bool isLoggingInOrOut = false)
        {
            return SetCurrent(order, false, isLoggingInOrOut);
        }

        private static bool SetCurrent(Order order, bool suppressErrors, bool isLoggingInOrOut)
        {
            // Returns true without work when re-entered or when the order is already current.
            if (!_settingOrder && OrderManager.CurrentOrder != order)
            {
                _settingOrder = true;
                Order oldOrder;
                try
                {
                    // Switching the party comes first; if it fails, for example because the lock
                    // is refused, the current order stays unchanged and false is returned.
                    if (!PartyController.SetCurrent(order != null ? PosWindowsClient.ClientInterface.Parties.GetById(order.PartyId) : null, suppressErrors))
                    {
                        return false;
                    }
                    oldOrder = OrderManager.CurrentOrder;
                    OrderManager.CurrentOrder = order;
                }
                finally
                {
                    // Cleared in finally so a failed or throwing party switch does not leave
                    // SetCurrent blocked for good.
                    _settingOrder = false;
                }

                if (oldOrder != null)
                {
                    _lastOrder = oldOrder;
                }

                // Raised after the flag is cleared, so handlers may call SetCurrent again; the
                // sender is always null.
                CurrentOrderChanged?.Invoke(null, new CurrentOrderChangedEventArgs(oldOrder, OrderManager.CurrentOrder, isLoggingInOrOut));
            }

            return true;
        }

        public static void SetCurrentSeat(byte seat)
        {
            OrderManager.CurrentSeat = seat;
        }

        public static event EventHandler<CurrentOrderChangedEventArgs> CurrentOrderChanged;
        public static event EventHandler OrderListSelectionChanged;

        /// <summary>
        /// Only relays the notification to OrderListSelectionChanged subscribers, with a null
        /// sender.
        /// </summary>
        public static void SelectionChanged()
        {
            OrderListSelectionChanged?.Invoke(null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Carries the orders on both sides of a change and whether it came from logging in or out; the
    /// values cannot be changed after construction.
    /// </summary>
    public class CurrentOrderChangedEventArgs : EventArgs
    {
        private Order _oldOrder;
        private Order _newOrder;
        private bool _isLoggingInOrOut;

        public Order OldOrder { get { return _oldOrder; } }
        public Order NewOrder { get { return _newOrder; } }
        public bool IsLoggingInOrOut { get { return _isLoggingInOrOut; } }

        public CurrentOrderChangedEventArgs(Order oldOrder, Order newOrder, bool isLoggingInOrOut)
        {
            _oldOrder = oldOrder;
            _newOrder = newOrder;
            _isLoggingInOrOut = isLoggingInOrOut;
        }
    }
}
