/*
 * Translates order lifecycle events into kitchen commands queued on the command processor. Each
 * public method except ValidateAndProcessNewOrder returns at once when no kitchen server was
 * supplied; otherwise it builds one command from its arguments and enqueues it.
 * ValidateAndProcessNewOrder gathers destination, owner and future-order data from the location
 * settings and forwards them to NewOrder, logging a failure instead of throwing it.
 */
using System;
using Syrator.Hardware.External.Constants;
using Syrator.Hardware.External.Interfaces;
using Syrator.Hardware.External.Models;
using Syrator.Hardware.External.Utilities;
using Syrator.Hardware.Kitchen.External.KitchenCommands;
using Syrator.Hardware.Kitchen.External.Logger;
using Hardware.Kitchen.Interfaces.External;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.State.Ordering;
using Pos.Settings;
using Pos;
using Pos.State;
using Pos.Ordering;

namespace Syrator.Hardware.External.Handlers
{
    public class OrderKitchenHandler : IOrderKitchenHandler
    {
        private ICommandProcessor _commandProcessor;
        /// <summary>
        /// Only checked for null; no method here calls into it.
        /// </summary>
        private IExternalKitchenServer _kitchen;
        private readonly IExternalKitchenManagerLogger _externalKitchenManagerLogger;

        public OrderKitchenHandler(ICommandProcessor commandProcessor, IExternalKitchenServer kitchen, IExternalKitchenManagerLogger externalKitchenManagerLogger)
        {
            _commandProcessor = commandProcessor;
            _kitchen = kitchen;
            _externalKitchenManagerLogger = externalKitchenManagerLogger;
        }

        public void CloseOrder(int orderId, decimal subtotal, decimal tax, decimal total, decimal tender, decimal change)
        {
            if (_kitchen is null)
            {
                return;
            }

            // Tender and change are passed through as given; no arithmetic on the totals happens
            // here.
            var kitchenCommand = new KitchenCloseOrderCommand(orderId, subtotal, tax, total, tender, change);
            _commandProcessor.Enqueue(kitchenCommand);
        }

        public void NameOrderInternal(int orderId, string name)
        {
            if (_kitchen is null)
            {
                return;
            }

            var kitchenCommand = new KitchenNameOrderCommand(orderId, name);
            _commandProcessor.Enqueue(kitchenCommand);
        }

        /// <summary>
        /// Builds the same command type as NewOrder but carries the caller's send number, which
        /// NewOrder fixes at 0.
        /// </summary>
        public void NewCourse(int orderId, int terminalNumber, int destinationId, string destinationName, int employeeId,
            string employeeName, string orderName, int sendNumber, bool training, string futureOrderInfo)
        {
            if (_kitchen is null)
            {
                return;
            }

            var kitchenCommand = new KitchenNewOrderCommand(orderId, terminalNumber, destinationId, destinationName, employeeId, employeeName, orderName, sendNumber, training, futureOrderInfo);
            _commandProcessor.Enqueue(kitchenCommand);
        }

        public void NewOrder(int orderId, int terminalNumber, int destinationId, string destinationName, int employeeId, string employeeName,
            string orderName, bool training, string futureOrderInfo)
        {
            if (_kitchen is null)
            {
                return;
            }

            var kitchenCommand = new KitchenNewOrderCommand(orderId, terminalNumber, destinationId, destinationName, employeeId, employeeName, orderName, 0, training, futureOrderInfo);
            _commandProcessor.Enqueue(kitchenCommand);
        }

        public void RemoveCheck(int orderId)
        {
            if (_kitchen is null)
            {
                return;
            }

            var kitchenCommand = new KitchenRemoveCheckCommand(orderId);
            _commandProcessor.Enqueue(kitchenCommand);
        }

        public void SetOrderDestination(int orderId, int destinationId, string destinationName)
        {
            if (_kitchen is null)
            {
                return;
            }

            var kitchenCommand = new KitchenOrderDestinationCommand(orderId, destinationId, destinationName);
            _commandProcessor.Enqueue(kitchenCommand);
        }

        public void ValidateAndProcessNewOrder(ILocationSettings locationSettings, Order order, string orderName, int terminalNumber)
        {
            LogMethod(order?.Id.ToString(), nameof(ValidateAndProcessNewOrder));

            try
            {
                // If the destination lookup yields null, reading destination.Name below throws and
                // control reaches the catch.
                var destination = locationSettings.Destinations.GetById(order.DestinationId);
                var employee = locationSettings.Employees.GetById(order.OwnerId);
                // A missing employee is tolerated: the kitchen gets an empty string instead of a
                // name.
                var employeeDisplayName = employee is null ? string.Empty : employee.DisplayName;

                //special coding for self-order terminals
                if (terminalNumber == 1000 || terminalNumber == 1001)
                {
                    // This overrides any employee name, so orders from terminal 1000 or 1001
                    // always carry this label.
                    employeeDisplayName = "Customer Portal";
                }

                //handle future order
                var futureOrderInfo = CommonMethodsUtility.ProcessFutureOrderData(order, locationSettings);

                // Logging uses the full order id, but only the shortened form from GetShortOrderId
                // goes to the kitchen; NewOrder still applies the kitchen-server check.
                NewOrder(CommonMethodsUtility.GetShortOrderId(order.Id), terminalNumber, order.DestinationId, destination.Name, order.OwnerId, employeeDisplayName, orderName,
                          order.Training, futureOrderInfo);
            }
            catch (Exception ex)
            {
            var message = @"ExternalKitchenManger error in " + nameof(OrderKitchenHandler);
                // Any exception from the lookups, future-order processing or queuing is logged at
                // Error with the order id and swallowed, so the caller never sees the failure.
                _externalKitchenManagerLogger?.Log(order?.Id.ToString(), message, LogLevel.Error, ex);
            }
        }

        /// <summary>
        /// Unlike CloseOrder, this carries no tender or change amounts.
        /// </summary>
        public void TotalOrder(int orderId, decimal subtotal, decimal tax, decimal total)
        {
            if (_kitchen is null)
            {
                return;
            }

            var kitchenCommand = new KitchenTotalOrderCommand(orderId, subtotal, tax, total);
            _commandProcessor.Enqueue(kitchenCommand);
        }

        /// <summary>
        /// Debug trace used by ValidateAndProcessNewOrder; the null-conditional call lets the
        /// handler run without a logger.
        /// </summary>
        private void LogMethod(string orderIdString, string nameOfMethod)
        {
            _externalKitchenManagerLogger?.Log(orderIdString, "ExternalKitchenManager - Starting method: " + nameOfMethod + " in " + nameof(OrderKitchenHandler) + " class",
                                               LogLevel.Debug);
        }
    }
}
