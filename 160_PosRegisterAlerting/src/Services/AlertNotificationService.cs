/*
 * Stores alert notifications in a local repository and forwards them to the in-store frontend
 * service. PersistNotificationsAsync turns each notification into a model with a new id and UTC
 * timestamp and inserts it with retries on a pool thread. PublishAlertNotificationsAsync reads all
 * stored models under a lock, sends them in one request stamped with the business date, and
 * deletes each one only after the submit call returns, so rows from a failed submit stay for the
 * next publish. Both public methods log and swallow exceptions, so callers cannot tell success
 * from failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Alerting;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.Register.Alerting.Data;
using Pos.Register.Alerting.Interfaces;
using Pos.Register.Data.Models;
using Pos.State;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Service;
using Syrator.Services;
using Notification = Pos.Alerting.Notification;

namespace Pos.Register.Alerting.Services
{
    public class AlertNotificationService : IAlertNotificationService
    {
        /// <summary>
        /// With 3, an insert is tried up to five times: failures at counts 0, 1, 2 and 3 each pass
        /// the check and sleep one second, and the fifth failure meets count 4 and ends the loop,
        /// after which that notification is dropped.
        /// </summary>
        private const int MaxPersistenceRetryCount = 3;
        private const int PersistenceIntervalWaitInSeconds = 1;

        private readonly ITerminalInStoreFrontendService _isfs;
        private readonly Guid _locationId;
        private readonly ILogger _logger;
        private readonly INotificationRepository _notificationRepository;
        private readonly IState _state;
        /// <summary>
        /// Serializes publishes so a second caller waits and then reads only the rows the first did
        /// not delete, instead of sending the same rows twice.
        /// </summary>
        private readonly object _publishLock = new object();

        public AlertNotificationService(
            ILogger<IAlertNotificationService> logger,
            INotificationRepository notificationRepository,
            IClientInterface clientInterface)
        {
            _logger = logger.ArgumentNotNull(nameof(logger));
            _notificationRepository = notificationRepository.ArgumentNotNull(nameof(notificationRepository));
            // The frontend client comes from the global service provider rather than the
            // constructor, and the null-conditional leaves it null when no factory is registered.
            _isfs = Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFrontendServiceFactory>()?.CreateService();
            _state = clientInterface.State;
            // State and location are read once here; later changes on the client interface are not
            // seen.
            _locationId = clientInterface.LocationId;
        }

        /// <summary>
        /// Each model gets a new Guid and the UTC time of conversion, not the time of the event
        /// that produced the notification.
        /// </summary>
        private List<AlertNotificationModel> ConvertToAlertNotifications(List<Notification> notifications)
        {
            List<AlertNotificationModel> alertNotifications = new List<AlertNotificationModel>();
            foreach (Notification notification in notifications)
            {
                alertNotifications.Add(new AlertNotificationModel(Guid.NewGuid(), DateTime.UtcNow, notification.AlertId, notification.Details));
            }
            return alertNotifications;
        }

        /// <summary>
        /// A repository failure is logged and turned into an empty sequence rather than an
        /// exception.
        /// </summary>
        protected IEnumerable<AlertNotificationModel> GetAlertNotifications()
        {
            try
            {
                return _notificationRepository.GetAll();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, $"Failed to get notifications from the database");
            }
            return Enumerable.Empty<AlertNotificationModel>();
        }

        /// <summary>
        /// Runs before the submit call, so these lines are logged even when the submit then fails.
        /// </summary>
        private void LogPublishRequest(List<Pos.InStoreClientService.Data.Notification> notifications)
        {
            _logger.LogInformation($"Number of Alert Notifications trying to Send: {notifications.Count}");
            foreach (Pos.InStoreClientService.Data.Notification notification in notifications)
            {
                _logger.LogInformation($"Alert Notification: {notification.Details} which was triggered by AlertId {notification.AlertId} has been sent");
            }
        }

        public async Task PersistNotificationsAsync(List<Notification> notifications)
        {
            try
            {
                // Task.Run keeps the blocking inserts and one-second sleeps off the caller's
                // thread.
                await Task.Run(() =>
                {
                    List<AlertNotificationModel> alertNotifications = ConvertToAlertNotifications(notifications);
                    foreach (AlertNotificationModel alertNotification in alertNotifications)
                    {
                        int retryCount = 0;
                        while (!TrySaveNotification(alertNotification) && retryCount <= MaxPersistenceRetryCount)
                        {
                            retryCount++;
                            Thread.Sleep(TimeSpan.FromSeconds(PersistenceIntervalWaitInSeconds));
                        }
                    }
                });
            }
            catch (AggregateException exceptions)
            {
                // Each inner exception of a flattened aggregate is logged on its own.
                foreach (var exception in exceptions.Flatten().InnerExceptions)
                {
                    _logger.LogError(exception, $"Failed to persist notifications");
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, $"Failed to persist alert notifications");
            }
        }

        public async Task PublishAlertNotificationsAsync()
        {
            try
            {
                await Task.Run(() =>
                {
                    lock(_publishLock)
                    {
                        // ToList fixes one snapshot, so the request and the deletions cover the
                        // same rows; rows inserted meanwhile are left for the next publish.
                        List<AlertNotificationModel> alertNotifications = _notificationRepository.GetAll()
                            .ToList();
                        var notifications = new List<Pos.InStoreClientService.Data.Notification>();
                        var alertNotificationRequest = new AlertNotificationRequest(_locationId);
                        foreach (var alertNotification in alertNotifications)
                        {
                            var notification = new Pos.InStoreClientService.Data.Notification
                            {
                                AlertId = alertNotification.AlertId,
                                CreatedTime = alertNotification.CreatedTime,
                                Details = JsonConvert.SerializeObject(alertNotification.Details),
                                LastSendTime = DateTime.Now
                            };

                            notifications.Add(notification);
                        }

                        // With an empty repository no request is sent and nothing is deleted.
                        if (notifications.Count > 0)
                        {
                            alertNotificationRequest.Notifications = notifications;
                            alertNotificationRequest.BusinessDate = _state.BusinessDate;
                            LogPublishRequest(notifications);
                            _isfs.SubmitAlertNotificationRequest(alertNotificationRequest);

                            _logger.LogInformation($"Number of Alert Notifications Successfully Sent: {notifications.Count}");

                            // Deletion follows a returned submit; if a delete throws partway, the
                            // remaining sent rows stay and are sent again next time.
                            foreach (var alertNotification in alertNotifications)
                            {
                                _notificationRepository.DeleteById(alertNotification.AlertNotificationId);
                            }
                        }
                    }
                });
            }
            catch (AggregateException exceptions)
            {
                foreach (var exception in exceptions.Flatten().InnerExceptions)
                {
                    _logger.LogError(exception, $"Failed to publish notifications");
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, $"Failed to publish alert notifications");
            }
        }

        /// <summary>
        /// Returns false instead of throwing so the retry loop above can try again.
        /// </summary>
        private bool TrySaveNotification(AlertNotificationModel alertNotification)
        {
            try
            {
                _notificationRepository.Insert(alertNotification);
            }
            catch(Exception exception)
            {
                _logger.LogError(exception, "Failed to Insert Notification");
                return false;
            }
            return true;
        }
    }
}
