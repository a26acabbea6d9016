/*
 * Adapts a ChefHandler to the custom-integration contract so POS orders can be pushed to it.
 * Initialize must run first. It downcasts the generic event settings to ChefSettings, stamps fixed
 * provider, method and API version values plus the location id onto them, replaces a zero timeout,
 * and then builds the handler. If the cast fails, the handler stays null and ProcessEvent does
 * nothing.
 */
using Syrator.Integration.OrderEvents.Interfaces;
using Syrator.Integration.Settings;
using Chef.Transformer.Chef;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Settings;
using Pos.State;

namespace Syrator.Integration.OrderEvents.CustomIntegrations.Chef
{
    public class ChefCustom : ICustomIntegration
    {
        private ILogger _logger;
        private ChefHandler _chefHandler;
        private ChefSettings _chefSettings;
        private ILocationSettings _locationSettings;

        public void Initialize(IOrderStatusEventSettings orderStatusEventSettings, ILocationSettings locationSettings, ILogger logger)
        {
            _logger = logger;
            _locationSettings = locationSettings;

            _chefSettings = orderStatusEventSettings as ChefSettings;
            if (_chefSettings == null)
            {
                _logger?.LogInformation($"Chef is found, but settings is missing or failed to parse");
                return;
            }

            // These assignments change the shared settings instance itself, so any other holder of
            // the same object sees the filled-in values too.
            _chefSettings.Provider = ChefConstant.PROVIDER;
            _chefSettings.Method = ChefConstant.METHOD_ADD;
            _chefSettings.ApiVersion = ChefConstant.API_VERSION;
            _chefSettings.RestaurantId = _locationSettings.LocationId.ToString();
            
            // Only exactly 0 is replaced with 30 seconds; any other value, including a negative
            // one, is passed to the handler unchanged.
            if(_chefSettings.TimeoutInSeconds == 0)
            {
                _logger?.LogInformation("Warning. Chef timeout cannot be 0. Setting timeout to 30 seconds");
                _chefSettings.TimeoutInSeconds = 30;
            }

            _chefHandler = new ChefHandler(_chefSettings, _locationSettings, _logger);
            _logger?.LogInformation("Chef settings initialized");
        }
        public void ProcessEvent(Order order)
        {
            // The null-conditional call drops the order without a trace if Initialize was never
            // called or could not parse the settings.
            _chefHandler?.SendOrder(order, false);
        }
    }
}
