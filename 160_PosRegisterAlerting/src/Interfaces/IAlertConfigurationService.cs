/*
 * Defines a service that supplies alert configurations keyed by integer id, is initialized with a
 * terminal frontend service, applies update messages and raises an event on change.
 */
using System;
using System.Collections.Generic;
using Pos.Alerting;
using Pos.InStore.Messages;
using InStoreFrontendService.TerminalClient;

namespace Pos.Register.Alerting.Interfaces
{
    public interface IAlertConfigurationService
    {
        Dictionary<int, Alert> GetAlerts();
        void Initialize(ITerminalInStoreFrontendService terminalInStoreFrontendService);
        void UpdateAlert(AlertUpdatedMessage alertUpdatedMessage);
        event EventHandler AlertConfigurationUpdated;
    }
}
