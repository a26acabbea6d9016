using System;
using Pos.Utilities;

namespace Pos.Register.Data.Models
{
    /// <summary>
    /// Stored in AlertNotifications keyed by AlertNotificationId, with AlertId and CreatedTime
    /// copied into their own columns.
    /// </summary>
    public class AlertNotificationModel
    {
        /// <summary>
        /// Creates an instance of a <see cref="AlertNotificationModel"/>.
        /// </summary>
        /// <param name="alertNotificationId">Unique identifier of the specific alert that was raised from its source.</param>
        public AlertNotificationModel(Guid alertNotificationId, DateTime createdTime, int alertId, Pos.Alerting.NotificationDetails details)
        {
            AlertNotificationId = alertNotificationId;
            // DateTime is a value type, so this check is always satisfied.
            CreatedTime = Guard.ArgumentNotNull(createdTime, nameof(createdTime));
            AlertId = alertId;
            Details = details;
        }

        /// <summary>
        /// Parameterless constructor for deserialization.
        /// </summary>
        public AlertNotificationModel()
        {
        }

        public Guid AlertNotificationId { get; set; }

        public int AlertId { get; set; }

        public DateTime CreatedTime { get; set; }

        public Pos.Alerting.NotificationDetails Details { get; set; }
    }
}
