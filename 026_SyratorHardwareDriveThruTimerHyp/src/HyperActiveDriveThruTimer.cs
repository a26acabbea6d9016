/*
 * Forwards point-of-sale order events to a HyperActive order confirmation display that acts as the
 * drive-thru timer. Initialize must run first, because it creates the logger and the display that
 * UpdateDriveThruTimer later uses. For each new, sent, closed or cleared order event, the order is
 * looked up in state by the event's order id and passed to the display. Both public methods catch
 * every exception and log it instead of letting it reach the caller.
 */
namespace Syrator.Hardware.DriveThruTimer.HyperActive
{
    using Syrator.Hardware.Interfaces;
    using Microsoft.Extensions.Logging;
    using global::Hardware.OrderConfirmationDisplay.HyperActive;
    using Pos;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Events;
    using System;
    using System.Runtime.CompilerServices;

    public class HyperActiveDriveThruTimer : IDriveThruTimer
    {
        protected virtual ILogger Logger { get; set; }

        /// <summary>
        /// Stays null until Initialize creates it; if the constructor throws, it remains null.
        /// </summary>
        protected virtual HyperActiveOrderConfirmationDisplay OcdDriveThruTimer { get; set; }

        public virtual void Initialize(ILoggerFactory loggerFactory, IDriveThruTimerOptions driveThruOptions, ILocationSettings locationSettings)
        {
            try
            {
                // The logger is assigned first, so an exception thrown while creating or
                // initializing the display is logged.
                Logger = loggerFactory?.CreateLogger<HyperActiveDriveThruTimer>();
                OcdDriveThruTimer = new HyperActiveOrderConfirmationDisplay();
                OcdDriveThruTimer.Initialize(loggerFactory?.CreateLogger<HyperActiveOrderConfirmationDisplay>(), driveThruOptions, locationSettings);
            }
            catch (Exception e)
            {
                LogError(e);
            }
        }

        private void LogDebug(string message)
        {
            Logger?.LogDebug("HyperActive DriveThruTimer Debug:\n " + message);
        }

        /// <summary>
        /// CallerMemberName fills callingMethod with the caller's name, such as "Initialize" or
        /// "UpdateDriveThruTimer"; with no logger, nothing is recorded.
        /// </summary>
        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            Logger?.LogError(exception, "HyperActive DriveThruTimer error in " + callingMethod);
        }

        public void UpdateDriveThruTimer(EventBase eventBase, IState state)
        {
            try
            {
                // Events from another terminal are only noted in the debug log; they still update
                // the display below.
                if (state?.CurrentTerminalId != eventBase?.TerminalId)
                {
                    Logger?.LogDebug($"{eventBase.GetType()} received from terminal {eventBase.TerminalId}");
                }
                switch (eventBase)
                {
                    case ClearOrderEvent clearOrder:
                        {
                            // The display receives the order itself, not the event, so the event
                            // kind shows up only in the debug message; a null display or state
                            // throws here and is logged by the catch.
                            Order order = state.Orders.GetById(clearOrder.OrderId);
                            LogDebug("Order Canceled - ClearOrderEvent");
                            OcdDriveThruTimer.UpdateDisplay(order);
                        }

                        break;

                    case CloseOrderEvent closeOrder:
                        {
                            Order order = state.Orders.GetById(closeOrder.OrderId);
                            LogDebug("Order Paid - CloseOrderEvent");
                            OcdDriveThruTimer.UpdateDisplay(order);
                        }

                        break;

                    case NewOrderEvent newOrder:
                        {
                            Order order = state.Orders.GetById(newOrder.OrderId);
                            LogDebug("Order Started - NewOrderEvent");
                            OcdDriveThruTimer.UpdateDisplay(order);
                        }

                        break;

                    case SendOrderEvent sendOrder:
                        {
                            Order order = state.Orders.GetById(sendOrder.OrderId);
                            LogDebug("Order Totaled - SendOrderEvent");
                            OcdDriveThruTimer.UpdateDisplay(order);
                        }

                        break;

                    // Any other event type leaves the display unchanged.
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                LogError(e);
            }
        }
    }
}
