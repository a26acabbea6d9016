/*
 * Defines monitors that receive alert configurations at initialization, accept replacement
 * configurations and detach from shifts.
 */
using System.Collections.Generic;
using Pos.Alerting;

namespace Pos.Register.Alerting.Interfaces
{
    public interface IMonitor
    {
        void AlertConfigurationUpdated(Dictionary<int, Alert> alerts);
        void DetachMonitorsFromShifts();

        void Initialize(Dictionary<int, Alert> alertConfigurations);
    }
}
