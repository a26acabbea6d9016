/*
 * Holds the register's alert configurations keyed by integer, loads them from the in-store
 * frontend service and keeps them current from update messages. Initialize asks for the
 * configuration of the client's location, drops alerts limited to other locations and replaces the
 * whole dictionary; a failure is only logged and keeps the previous dictionary, which is empty
 * before the first successful load. UpdateAlert edits, removes or adds entries in place and then
 * raises AlertConfigurationUpdated. GetAlerts returns the live dictionary rather than a copy, so
 * holders see later in-place changes but not a replacement made by a later Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.InStore.Messages;
using Pos.InStoreClientService.Message;
using Pos.Register.Alerting.Interfaces;
using Pos.Utilities;
using Pos.Windows;

namespace Pos.Register.Alerting.Services
{
    public class AlertConfigurationService : IAlertConfigurationService
    {
        /// <summary>
        /// Not readonly because Initialize swaps in a new dictionary; starting it empty, and the
        /// filter never returning null, keeps GetAlerts from returning null.
        /// </summary>
        private Dictionary<int, Alert> _alerts;
        private readonly IClientInterface _clientInterface;
        private readonly ILogger<AlertConfigurationService> _logger;

        public event EventHandler AlertConfigurationUpdated;

        public AlertConfigurationService(
            ILogger<AlertConfigurationService> logger,
            IClientInterface clientInterface)
        {
            _logger = logger.ArgumentNotNull(nameof(logger));
            _clientInterface = clientInterface;

            _alerts = new Dictionary<int, Alert>();
        }

        /// <summary>
        /// Keeps alerts without LimitLocations plus limited alerts whose LocationIds contain this
        /// client's location; a null input gives an empty dictionary, and keys are copied
        /// unchanged.
        /// </summary>
        private Dictionary<int, Alert> FilterAlertsByLimitedLocations(Dictionary<int, Alert> alertConfigurations)
        {
            Dictionary<int, Alert> filteredAlerts = new Dictionary<int, Alert>();
            if (alertConfigurations == null)
            {
                return filteredAlerts;
            }
            foreach (KeyValuePair<int, Alert> alert in alertConfigurations)
            {
                if (alert.Value.LimitLocations)
                {
                    // A limited alert for another location hits the continue and never reaches the
                    // unconditional Add below, so it is dropped.
                    if (alert.Value.LocationIds.Contains(_clientInterface.LocationId))
                    {
                        filteredAlerts.Add(alert.Key, alert.Value);
                    }
                    continue;
                }
                filteredAlerts.Add(alert.Key, alert.Value);
            }
            return filteredAlerts;
        }

        public Dictionary<int, Alert> GetAlerts() { return _alerts; }

        private void GetInitialConfiguration(ITerminalInStoreFrontendService terminalInStoreFrontendService)
        {
            Guid locationId = _clientInterface.LocationId;
            var alertConfiguration = terminalInStoreFrontendService.GetAlertConfiguration(new AlertConfigurationRequest(locationId));
            _logger.LogInformation("Alerts: {@Alert}", alertConfiguration);
            // The logged value is the unfiltered server response, so it can list alerts that never
            // reach _alerts.
            _alerts = FilterAlertsByLimitedLocations(alertConfiguration);
        }

        public void Initialize(ITerminalInStoreFrontendService terminalInStoreFrontendService)
        {
            try
            {
                GetInitialConfiguration(terminalInStoreFrontendService);
            }
            catch (Exception exception)
            {
                // No event is raised here, so subscribers are not told whether the load succeeded
                // or failed.
                _logger.LogError("Exception while pulling alert configuration: {@Exception}", exception);
            }
        }

        private void OnAlertConfigurationUpdate()
        {
            // Subscribers receive the live dictionary as the sender, not a snapshot.
            AlertConfigurationUpdated?.Invoke(_alerts, EventArgs.Empty);
        }

        /// <summary>
        /// Each update type matches on Alert.Id rather than the dictionary key; a Settings or
        /// Delete message with no matching Id still raises the event, while an Add whose Id is
        /// already a key returns early without raising it.
        /// </summary>
        public void UpdateAlert(AlertUpdatedMessage alertUpdatedMessage)
        {
            if (alertUpdatedMessage.UpdateType == AlertUpdateType.Settings)
            {
                // Setting properties on the values does not change the dictionary's structure, so
                // this is allowed while enumerating it.
                foreach (KeyValuePair<int, Alert> dictionaryEntry in _alerts)
                {
                    if (dictionaryEntry.Value.Id == alertUpdatedMessage.Id)
                    {
                        dictionaryEntry.Value.Settings = alertUpdatedMessage.Settings;
                        dictionaryEntry.Value.Name = alertUpdatedMessage.Name;
                        dictionaryEntry.Value.Active = alertUpdatedMessage.Active;
                        dictionaryEntry.Value.RoleIds = alertUpdatedMessage.RoleIds;
                        dictionaryEntry.Value.Type = alertUpdatedMessage.AlertType;
                    }
                }
            }

            if (alertUpdatedMessage.UpdateType == AlertUpdateType.Delete)
            {
                // Casting to a nullable pair makes FirstOrDefault yield null when nothing matches,
                // instead of a default pair with key 0 that could remove a real entry.
                var entryToRemove = _alerts
                    .Where(x => x.Value.Id == alertUpdatedMessage.Id)
                    .Select(e => (KeyValuePair<int, Alert>?) e)
                    .FirstOrDefault();

                if (entryToRemove.HasValue)
                {
                    _alerts.Remove(entryToRemove.Value.Key);
                }
            }

            if (alertUpdatedMessage.UpdateType == AlertUpdateType.Add)
            {
                // An added alert uses its Id as key and goes in without the location filter that
                // Initialize applies.
                var newAlert = new Alert
                {
                    Id = alertUpdatedMessage.Id,
                    Name = alertUpdatedMessage.Name,
                    Active = alertUpdatedMessage.Active,
                    Settings = alertUpdatedMessage.Settings,
                    RoleIds = alertUpdatedMessage.RoleIds,
                    Type = alertUpdatedMessage.AlertType
                };
                int key = alertUpdatedMessage.Id;
                if (_alerts.ContainsKey(key))
                {
                    return;
                }
                _alerts.Add(key, newAlert);
            }

            OnAlertConfigurationUpdate();
        }
    }
}
