/*
 * Decides which processed state events should become persistence commands and passes those events
 * to the persisted command service. Handle checks the persistence-commands feature flag first and
 * only then the event type, so the type check runs only while the flag is on.
 * IsCommandValidForPersistence accepts a fixed set of event types, and accepts a customer-created
 * event only when ProcessCustomerCreated reports an empty customer id. Every rejected notification
 * is logged at debug level and dropped without raising an error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.Logging;
using Pos.Register.Data.DataAccess;
using Pos.Register.StateSynchronization.Services.Interfaces;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.State.Events;
using Pos.Windows.Notifications;

namespace Pos.Register.StateSynchronization.Handlers
{
    /// <summary>
    /// Registered as a MediatR notification handler, so it runs each time an
    /// IStateEventProcessedNotification is published.
    /// </summary>
    public class PersistenceCommandNotificationHandler : INotificationHandler<IStateEventProcessedNotification>
    {
        private readonly IStateFeatureFlagHandler _featureFlagHandler;
        private readonly ILogger<PersistenceCommandNotificationHandler> _logger;
        private readonly IPersistedCommandService _persistedCommandService;

        public PersistenceCommandNotificationHandler(ILogger<PersistenceCommandNotificationHandler> logger, IClientPersistenceCommanderRouter clientPersistenceCommanderRouter,
            IPersistenceCommandsRepository persistenceCommandsRepository, IPersistedCommandService persistedCommandService, IStateFeatureFlagHandler stateFeatureFlagHandler)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _featureFlagHandler = stateFeatureFlagHandler ?? throw new ArgumentNullException(nameof(stateFeatureFlagHandler));
            _persistedCommandService = persistedCommandService ?? throw new ArgumentNullException(nameof(persistedCommandService));
        }

        private bool CheckFeatureFlagOn()
        {
            return _featureFlagHandler.EnablePersistenceCommands();
        }

        public async Task Handle(IStateEventProcessedNotification notification,  CancellationToken cancellationToken)
        {
            // The short-circuit order matters: with the flag off, the event type is never
            // examined, and one log line covers both reasons for skipping.
            if (!CheckFeatureFlagOn() || !IsCommandValidForPersistence(notification.EventBase))
            {
                _logger.LogDebug($"Either FF is turned off or event is invalid for sending commands. Persistence Notification Ignored: {notification.EventBase.Type}.");
                return;
            }

            // The event itself, not the notification, is handed on; building and sending the
            // command is up to the service.
            _persistedCommandService.ProcessFromEventData(notification.EventBase);
        }

        private bool IsCommandValidForPersistence(EventBase eventBase)
        {
            return (eventBase.Type == Event.NewFutureDateOrder) || 
                   (eventBase.Type == Event.UpdateFutureDateOrder) || 
                   (eventBase.Type == Event.UpdateFutureDateOrderStatus) || 
                   (eventBase.Type == Event.ProcessClosedOrderForLoyalty) || 
                   (eventBase.Type == Event.SendElectronicReceiptEvent) || 
                   (eventBase.Type == Event.SendOrderBumpEmailEvent) ||
                   (eventBase.Type == Event.CustomerCreated && ProcessCustomerCreated(eventBase as NewCustomerEvent)) ||
                   (eventBase.Type == Event.LoyaltyActivityForNewCard) ||
                   (eventBase.Type == Event.DeleteLoyaltyActivityForOrder) ||
                   (eventBase.Type == Event.SetCashier) ||
                   (eventBase.Type == Event.ChangesetPublished)  ||
                   (eventBase.Type == Event.WorkshiftClose);
        }

        /// <summary>
        /// Called only for CustomerCreated events, from IsCommandValidForPersistence; a true result
        /// lets the event through.
        /// </summary>
        private bool ProcessCustomerCreated( NewCustomerEvent newCustomerEvent)
        {
            //If id is 0 we created a new Customer and not an attachment of an existing customer
            return newCustomerEvent.Customer.Id == Guid.Empty;
        }
    }
}
