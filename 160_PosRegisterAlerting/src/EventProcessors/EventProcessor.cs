/*
 * Serves as the base for processors that turn a POS event into alert notifications. A subclass
 * filters the configured alerts to its own AlertType and stores them through SetAlerts in its
 * constructor. Its Execute checks ShouldExecute, runs Validate for each alert and builds
 * notifications through CreateNotification, stamped with the alert id and local time. Logging goes
 * through a logger the subclass supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.Windows;

namespace Pos.Register.Alerting.EventProcessors
{
    public abstract class EventProcessor
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Zero or negative ids count as no employee, so 0 gives false and 12 gives true;
        /// subclasses use this before looking an employee up.
        /// </summary>
        protected Func<int, bool> IsValidEmployee = employeeId => employeeId > 0;

        protected List<Alert> Alerts { get; set; }
        protected IClientInterface ClientInterface { get; }

        protected EventProcessor(IClientInterface clientInterface, ILogger logger)
        {
            ClientInterface = clientInterface;
            _logger = logger;
        }


        /// <summary>
        /// The factory is invoked once, right here, so any instance state it reads must already be
        /// set for the current alert.
        /// </summary>
        protected Notification CreateNotification(Func<NotificationDetails> notificationDetails, int eventId)
        {
            return new Notification
            {
                AlertId = eventId,
                Details = notificationDetails.Invoke(),
                CreatedTime = DateTime.Now
            };
        }
        protected Notification CreateNotification(NotificationDetails notificationDetails, int eventId)
        {
            return new Notification
            {
                AlertId = eventId,
                Details = notificationDetails,
                CreatedTime = DateTime.Now
            };
        }

        protected abstract AlertType AlertType { get; }
        public abstract List<Notification> Execute(PosEventArgs args);
        public virtual event EventHandler RaiseAlertEvent;

        /// <summary>
        /// Returns the stored list itself, so callers see later SetAlerts replacements only by
        /// calling again.
        /// </summary>
        public IList<Alert> GetAlerts()
        {
            return Alerts;
        }

        protected void LogError(Exception exception, string message)
        {
            // ReSharper disable ExplicitCallerInfoArgument
            _logger.LogError(exception, message);
            // ReSharper restore ExplicitCallerInfoArgument
        }
        protected void LogInformation(string message)
        {
            // ReSharper disable ExplicitCallerInfoArgument
            _logger.LogInformation(message);
            // ReSharper restore ExplicitCallerInfoArgument
        }
        protected void SetAlerts(List<Alert> alerts)
        {
            Alerts = alerts;
        }
        public virtual bool ShouldExecute()
        {
            // False when SetAlerts was never called or was given an empty list; Execute
            // implementations skip all work then.
            return Alerts != null && Alerts.Any();
        }

        protected abstract bool Validate(PosEventArgs args, Alert alert);
    }
}
