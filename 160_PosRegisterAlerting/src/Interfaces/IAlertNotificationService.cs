/*
 * Defines asynchronous persistence of a batch of notifications and publishing of stored alert
 * notifications.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pos.Alerting;

namespace Pos.Register.Alerting.Interfaces
{
    public interface IAlertNotificationService
    {
        Task PersistNotificationsAsync(List<Notification> notifications);
        Task PublishAlertNotificationsAsync();
    }
}
