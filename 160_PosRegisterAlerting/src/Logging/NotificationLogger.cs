/*
 * Builds the log text for alert notification outcomes and writes it through a caller-supplied
 * ILogger. Each public method formats its message with one private builder and writes it at Error
 * or Information level. The Error methods pass the exception on to the logger. When a shift or
 * alert is missing, the message falls back to placeholder values or raw ids, so logging itself
 * does not depend on that data being present.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.State.Events;
using Pos.State.Labor;

namespace Pos.Register.Alerting.Logging
{
    public static class NotificationLogger
    {
        /// <summary>
        /// A null shift still gives a message: the shift id prints as Guid.Empty and the employee
        /// id as -1.
        /// </summary>
        private static string CreateNotificationMonitorErrorMessage(Shift shift, EventBase eventData)
        {
            return $"Alert Monitor Failed for Shift ID: {shift?.Id ?? Guid.Empty} Employee ID: {shift?.EmployeeId ?? -1} for EventType: {eventData.Type}";
        }

        /// <summary>
        /// Null-safe for the shift in the same way as the monitor error message; the alert itself
        /// is read directly.
        /// </summary>
        private static string CreateNotificationMonitorInformationMessage(Alert alert, Shift shift)
        {
            return $"Alert Notification was Processed for Alert ID:{alert.Id}, Alert Name:{alert.Name} Shift ID: {shift?.Id ?? Guid.Empty} Employee ID: {shift?.EmployeeId ?? -1}";
        }

        /// <summary>
        /// The alert name is only available when the notification's AlertId is a key in the alerts
        /// dictionary. Otherwise the message carries only the bare AlertId, so an unknown id still
        /// produces a line.
        /// </summary>
        private static string CreateNotificationPersistPublishErrorMessage(Notification notification, EventBase eventData, Dictionary<int, Alert> alerts)
        {
            if (alerts.TryGetValue(notification.AlertId, out var alert))
            {
                return $"Alert Notification Failed to Persist/Publish for Alert ID:{alert.Id}, Alert Name:{alert.Name} Triggered By EventType:{eventData.Type} Source/Sequence:{eventData.Source}:{eventData.Sequence}";
            }
            return $"Alert Notification Failed to Persist/Publish for Alert ID:{notification.AlertId} Triggered By EventType:{eventData.Type} Source/Sequence:{eventData.Source}:{eventData.Sequence}";
        }

        private static string CreateNotificationProcessingErrorMessage(EventBase eventData)
        {
            return $"Alert Notification Failed to Process for EventType: {eventData.Type}";
        }

        /// <summary>
        /// Uses the same lookup-with-fallback as the persist/publish message, but with processed
        /// wording.
        /// </summary>
        private static string CreateNotificationProcessingInformationMessage(Notification notification, EventBase eventData, Dictionary<int, Alert> alerts)
        {
            if (alerts.TryGetValue(notification.AlertId, out var alert))
            {
                return $"Alert Notification was Processed for Alert ID:{alert.Id}, Alert Name:{alert.Name} Triggered By EventType:{eventData.Type} Source/Sequence:{eventData.Source}:{eventData.Sequence}";
            }
            return $"Alert Notification was Processed for Alert ID:{notification.AlertId} Triggered By EventType:{eventData.Type} Source/Sequence:{eventData.Source}:{eventData.Sequence}";
        }

        public static void LogMonitorNotificationError<TClassType>(ILogger<TClassType> logger, Shift shift, EventBase eventData, Exception exception)
        {
            var message = CreateNotificationMonitorErrorMessage(shift, eventData);
            logger.LogError(exception, message);
        }

        public static void LogMonitorNotificationInformation<TClassType>(ILogger<TClassType> logger, Alert alert, Shift shift)
        {
            var message = CreateNotificationMonitorInformationMessage(alert, shift);
            logger.LogInformation(message);
        }

        /// <summary>
        /// All failed notifications go into a single error entry, one line per notification, so the
        /// one exception is logged once rather than once per notification. An empty list logs the
        /// exception with empty text.
        /// </summary>
        public static void LogNotificationPersistenceOrPublishingError<TClassType>(ILogger<TClassType> logger, List<Notification> notifications, EventBase eventData, Dictionary<int, Alert> alerts, Exception exception)
        {
            var stringBuilder = new StringBuilder();
            foreach (var notification in notifications)
            {
                stringBuilder.AppendLine(CreateNotificationPersistPublishErrorMessage(notification, eventData, alerts));
            }

            logger.LogError(exception, stringBuilder.ToString());
        }
        
        public static void LogNotificationProcessingError<TClassType>(ILogger<TClassType> logger, EventBase eventData, Exception exception)
        {
            var message = CreateNotificationProcessingErrorMessage(eventData);
            logger.LogError(exception, message);
        }

        /// <summary>
        /// Unlike the error path, each notification gets its own information entry; an empty list
        /// logs nothing.
        /// </summary>
        public static void LogNotificationProcessingInformation<TClassType>(ILogger<TClassType> logger, List<Notification> notifications, EventBase eventData, Dictionary<int, Alert> alerts)
        {
            foreach (var notification in notifications)
            {
                var message = CreateNotificationProcessingInformationMessage(notification, eventData, alerts);
                logger.LogInformation(message);
            } 
        }
    }
}
