/*
 * Raises notifications when the combined price of items voided in one event meets an alert
 * threshold. Validate sums the price with modifiers of those event items that the order marks as
 * voided. When the comparison holds, Validate records one details entry in a field list that it
 * clears on each call. Execute turns that list into notifications for the alert. With
 * PostCloseOnly set, only reopened orders qualify.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Register.Alerting.EventProcessors
{
    public sealed class VoidAmountProcessor : EventProcessor
    {
        private VoidAmountAlertSettings _voidAmountAlertSettings;
        /// <summary>
        /// Rebuilt on each Validate call and read by Execute straight after, so it always holds the
        /// details for the alert being processed.
        /// </summary>
        private List<VoidAmountNotificationDetails> _notificationDetails;

        public VoidAmountProcessor(ILoggerFactory loggerFactory, Dictionary<int, Alert> alerts, IClientInterface clientInterface) : base(clientInterface, loggerFactory.CreateLogger<VoidAmountProcessor>())
        {
            var voidAmountAlerts = alerts.Values.Where(alert => alert.Type == AlertType).ToList();
            SetAlerts(voidAmountAlerts);
        }

        protected override AlertType AlertType => AlertType.VoidAmount;

        public override List<Notification> Execute(PosEventArgs args)
        {
            var notifications = new List<Notification>();
            if (ShouldExecute())
            {
                foreach (var alert in Alerts)
                {
                    _voidAmountAlertSettings = (VoidAmountAlertSettings)alert.Settings;
                    // Validate runs only for active alerts with settings, because the && chain
                    // stops at the first false condition.
                    if (alert.Type == AlertType.VoidAmount && alert.Active && _voidAmountAlertSettings != null && Validate(args, alert))
                    {
                        // Validate adds at most one entry, so each matching alert yields one
                        // notification.
                        foreach (var notificationDetail in _notificationDetails)
                        {
                            notifications.Add(CreateNotification(notificationDetail, alert.Id));
                        }
                    }
                }

            }
            return notifications;
        }

        protected override bool Validate(PosEventArgs args, Alert alert)
        {
            _notificationDetails = new List<VoidAmountNotificationDetails>();
            // The event data must be a VoidItemsEvent; any other type throws on this cast.
            var voidAmountEvent = (VoidItemsEvent)args.EventData;
            var voidAmountAlertSettings = (VoidAmountAlertSettings)alert.Settings;

            var targetValue = voidAmountAlertSettings.Value;
            var order = ClientInterface.State.GetOrder(voidAmountEvent.OrderId, true);

            // With PostCloseOnly, orders that were never reopened are skipped before any totals
            // are computed.
            if (voidAmountAlertSettings.PostCloseOnly && !order.Reopened)
            {
                return false;
            }
            var voidedItemsTotal = GetVoidedItemsTotal(voidAmountEvent, voidAmountAlertSettings, order);

            if (ShouldNotify(voidAmountAlertSettings, voidedItemsTotal, targetValue))
            {
                CreateAndAddNotificationDetails(voidAmountEvent, voidedItemsTotal);
            }

            return _notificationDetails.Count != 0;
        }
        private decimal GetVoidedItemsTotal(VoidItemsEvent voidAmountEvent, VoidAmountAlertSettings voidAmountAlertSettings, Order order)
        {
            // Counts only items that are both flagged Voided and listed in this event. For
            // example, two listed voided items priced 5.00 and 7.50 give 12.50. With no matching
            // items the sum is 0, which still matches a LessThan threshold such as 10.
            return order.Entries.Items
                .Where(i => i.Voided && voidAmountEvent.OrderItemIds.Contains(i.Id))
                .Sum(t => t.PriceWithModifiers);
        }
        private void CreateAndAddNotificationDetails(VoidItemsEvent voidItemsEvent, decimal amount)
        {
            var employee = ClientInterface.GetEmployee(voidItemsEvent.EmployeeId);
            var approverEmployee = ClientInterface.GetEmployee(voidItemsEvent.ApproverEmployeeId);
            var voidReason = ClientInterface.Settings.VoidReasons[voidItemsEvent.VoidReasonId];
            var details = new VoidAmountNotificationDetails
            {
                Amount = amount,
                ApproverName = approverEmployee == null ? "" : approverEmployee.FullName,
                EmployeeName = employee == null ? "" : employee.FullName,
                OrderId = voidItemsEvent.OrderId,
                Time = voidItemsEvent.BusinessDate,
                VoidReasonName = voidReason == null ? "" : voidReason.Name
            };

            _notificationDetails.Add(details);
        }

        private bool ShouldNotify(VoidAmountAlertSettings voidAmountAlertSettings, decimal amount, decimal targetValue)
        {
            // An AlertIf value other than these three never notifies.
            return (voidAmountAlertSettings.AlertIf == AlertIf.GreaterThan && amount > targetValue) ||
                    (voidAmountAlertSettings.AlertIf == AlertIf.EqualTo && amount == targetValue) ||
                    (voidAmountAlertSettings.AlertIf == AlertIf.LessThan && amount < targetValue);
        }
    }
}
