/*
 * Creates and initializes an order confirmation display plugin. It resolves the logger factory and
 * integration settings from the service provider and looks up this display's configuration by the
 * options Id. Unless the model is empty or "none", it loads a model-specific assembly and builds
 * its first suitable type. Failures are logged, not rethrown.
 */
using Syrator.Hardware.Interfaces;
using Syrator.Integration.Settings;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Settings;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Syrator.Hardware
{
    public static class OrderConfirmationDisplayFactory
    {
        /// <summary>
        /// Set on each call to GetOrderConfirmationDisplay and read by
        /// LoadOrderConfirmationDisplayDll, so loading relies on that call running first.
        /// </summary>
        private static ILogger _logger;

        public static IOrderConfirmationDisplay GetOrderConfirmationDisplay(ILocationSettings settings, OrderConfirmationDisplayOptions ocdSettings)
        {
            IOrderConfirmationDisplay orderConfirmationDisplay = null;
            IOrderConfirmationDisplaySettings OcdConfig = null;

            try
            {
                var loggerFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true);
                _logger = loggerFactory.CreateLogger(nameof(OrderConfirmationDisplayFactory));

                var integrationSettings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false);
                OcdConfig = integrationSettings.GetOrderConfirmationDisplaySettings<IOrderConfirmationDisplaySettings>(settings, ocdSettings.Id);

                // The comparison ignores case, so "NONE" also disables the display.
                if (string.IsNullOrEmpty(OcdConfig?.Model) || OcdConfig.Model.ToLowerInvariant() == "none")
                    return null;

                orderConfirmationDisplay = LoadOrderConfirmationDisplayDll(OcdConfig.Model);

                orderConfirmationDisplay?.Initialize(loggerFactory.CreateLogger(orderConfirmationDisplay?.GetType().Name), ocdSettings, settings);
            }
            catch (Exception ex)
            {
                // If Initialize threw, the instance created earlier is still returned.
                _logger?.LogError(ex, "Error loading " + OcdConfig?.Model + " Order Confirmation Display");
            }

            return orderConfirmationDisplay;
        }

        private static IOrderConfirmationDisplay LoadOrderConfirmationDisplayDll(string orderConfirmationDisplayModel)
        {
            // For model "X", the search looks for Syrator.Hardware.OrderConfirmationDisplay.X.dll
            // in an OrderConfirmationDisplay folder beside the executing assembly.
            var ocdAssemblies = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "OrderConfirmationDisplay"), "Syrator.Hardware.OrderConfirmationDisplay." + orderConfirmationDisplayModel + ".dll");

            // With no matching file, assemblyPath is null and LoadFile throws, which the caller's
            // catch logs.
            var assemblyPath = ocdAssemblies.FirstOrDefault();

            _logger?.LogInformation("Loading " + assemblyPath);

            // Takes the first type that implements the interface and has a public parameterless
            // constructor, or null if there is none.
            var orderConfirmationDisplay = Assembly.LoadFile(assemblyPath).GetTypes().Where(t => t.GetInterfaces().Contains(typeof(IOrderConfirmationDisplay)) && t.GetConstructor(Type.EmptyTypes) != null).Select(t => Activator.CreateInstance(t) as IOrderConfirmationDisplay).FirstOrDefault();

            _logger?.LogInformation("OCD Loaded " + assemblyPath);
            return orderConfirmationDisplay;
        }
    }
}
