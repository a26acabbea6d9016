/*
 * Raises notifications when the absolute amount of a cash drawer paid-in or paid-out event
 * compares to an alert threshold as configured. The constructor keeps only PaidInOut alerts. For
 * each alert, Execute checks the type, the Active flag and the settings, then runs Validate. For
 * every alert that matches, it builds one notification whose details come from the event plus
 * names looked up in client state and settings.
 */
using System;
using Pos.Alerting;
using Pos.Windows;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.State.Events;

namespace Pos.Register.Alerting.EventProcessors
{
    public sealed class PaidInOutProcessor : EventProcessor
    {
        private PaidInOutAlertSettings _paidInPaidOutAlertSettings;
        private int _source;
        private int _sequence;

        public PaidInOutProcessor(ILoggerFactory loggerFactory, Dictionary<int, Alert> alerts, IClientInterface clientInterface) : base(clientInterface, loggerFactory.CreateLogger<PaidInOutProcessor>())
        {
            var paidInOutAlerts = alerts.Values.Where(alert => alert.Type == AlertType).ToList();
            SetAlerts(paidInOutAlerts);
        }


        protected override AlertType AlertType => AlertType.PaidInOut;

        public override List<Notification> Execute(PosEventArgs args)
        {
            List<Notification> notifications = new List<Notification>();
            if (ShouldExecute())
            {
                foreach (var alert in Alerts)
                {
                    // A hard cast: settings of another type throw here, while null passes and is
                    // rejected by the check below.
                    _paidInPaidOutAlertSettings = (PaidInOutAlertSettings)alert.Settings;
                    // The && chain runs Validate only for active alerts that have settings, so
                    // Validate can cast Settings without a null check.
                    if (alert.Type == AlertType.PaidInOut && alert.Active && _paidInPaidOutAlertSettings != null && Validate(args, alert))
                    {
                        // CreateNotification invokes this lambda at once, so details are built
                        // from this event before the next alert is examined.
                        notifications.Add(CreateNotification(() => GetNotificationDetails(args), alert.Id));
                    }
                }
            }

            return notifications;
        }

        protected override bool Validate(PosEventArgs args, Alert alert)
        {
            // The event data must be a CashDrawerPaidInOutEvent; any other type throws on this
            // cast.
            var paidEvent = (CashDrawerPaidInOutEvent)args.EventData;
            var paidSettings = (PaidInOutAlertSettings)alert.Settings;
            var targetValue = paidSettings.Value;
            // Comparing the magnitude makes negative amounts behave like positive ones: -75 with
            // GreaterThan 50 gives 75 > 50, so the alert matches.
            var checkingValue = Math.Abs(paidEvent.PaidInOut.Amount);

            // && binds tighter than ||, so each line is one complete AlertIf case; an AlertIf
            // outside these three never matches.
            if (paidSettings.AlertIf == AlertIf.GreaterThan && checkingValue > targetValue ||
                paidSettings.AlertIf == AlertIf.LessThan && checkingValue < targetValue ||
                paidSettings.AlertIf == AlertIf.EqualTo && checkingValue == targetValue)
            {
                _source = paidEvent.Source;
                _sequence = paidEvent.Sequence;
                return true;
            }

            return false;
        }

        private PaidInOutNotificationDetails GetNotificationDetails(PosEventArgs args)
        {
            var paidEvent = (CashDrawerPaidInOutEvent)args.EventData;
            var cashDrawerId = ClientInterface.State.Tills[paidEvent.PaidInOut.TillNumber].CashDrawerId;
            // The till owner and the employee who recorded the event are looked up separately, so
            // the details can name two different people.
            var ownerEmployeeId = ClientInterface.State.Tills[paidEvent.PaidInOut.TillNumber].OwnerEmployeeId;
            var ownerName = ClientInterface.Settings.Employees[ownerEmployeeId].FullName;
            var employeeName = ClientInterface.Settings.Employees[paidEvent.EmployeeId].FullName;
            return new PaidInOutNotificationDetails
            {
                Amount = paidEvent.PaidInOut.Amount,
                Description = paidEvent.PaidInOut.Description,
                DrawerName = ClientInterface.Settings.CashDrawers[cashDrawerId].Name,
                EmployeeName = employeeName,
                OwnerName = ownerName,
                TillNumber = paidEvent.PaidInOut.TillNumber,
                Number = paidEvent.PaidInOut.Number,
                PettyAccountName = ClientInterface.Settings.PettyAccounts[paidEvent.PaidInOut.PettyAccountId].Name,
                TransactionTime = paidEvent.PaidInOut.TransactionTime,
                TransactionType = paidEvent.PaidInOut.TransactionType
            };
        }
    }
}
