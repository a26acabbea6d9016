/*
 * Declares the setup contract for a custom integration: settings, location settings and logger.
 */
using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;
using Pos.Settings;

namespace Syrator.Integration.OrderEvents.Interfaces
{
    public interface ICustomIntegration
    {
        void Initialize(IOrderStatusEventSettings orderStatusEventSettings, ILocationSettings locationSettings, ILogger logger);
    }
}
