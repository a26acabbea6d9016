/*
 * Chooses and builds the payment provider from the terminal's payment-device settings. The
 * constructor fills any dependency not passed in from the global service provider and reads the
 * base settings once. GetProvider uses their providerType to decide which provider to create, and
 * only DCDirect yields one.
 */
using Microsoft.Extensions.Logging;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.BusinessLogic;
using Syrator.Integration.Settings;
using Syrator.Services;
using Syrator.Settings;
using Pos.Core;
using Pos.Settings;
using Pos.Windows;
using Pos.Windows.Interfaces;

namespace Syrator.Hardware.PaymentDevice.WelvaVio
{
    class BraraVoProviderFactory
    {
        private readonly IClientInterface _clientInterface;
        private readonly ILocationSettings _locationSettings;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;
        private readonly WelvaVioPaymentDeviceSettings _welvaVioSettings;

        /// <summary>
        /// Each null argument is resolved with errorIfNotExists set, so a missing registration
        /// fails here. Passing arguments lets a caller supply its own instances.
        /// </summary>
        public BraraVoProviderFactory(
            IClientInterface clientInterface = null,
            ILocationSettings locationSettings = null,
            IIntegrationSettingsFactory integrationSettingsFactory = null,
            WelvaVioPaymentDeviceSettings welvaVioSettings = null
        )
        {
            _clientInterface = clientInterface ?? Syrator.Services.ServiceProvider.Instance.ResolveInstance<IClientInterface>(errorIfNotExists: true);
            _locationSettings = locationSettings ?? Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILocationSettings>(errorIfNotExists: true);
            _integrationSettingsFactory = integrationSettingsFactory ?? Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(errorIfNotExists: true);
            // With no settings factory and no explicit settings, _welvaVioSettings stays null and
            // GetProvider throws on its first line.
            _welvaVioSettings = welvaVioSettings ?? _integrationSettingsFactory?.GetPaymentDeviceSettings<WelvaVioPaymentDeviceSettings>(_locationSettings, _clientInterface.CurrentTerminalId);
        }

        public IBraraVoProvider GetProvider(ILoggerFactory loggerFactory)
        {
            // Only the provider type is read from _welvaVioSettings. The Datacap settings are
            // fetched separately for the current terminal, so settings passed to the constructor
            // never reach the provider.
            if (_welvaVioSettings.providerType == WelvavioProviderType.DCDirect)
            {
                // If no settings factory was resolved, the conditional access gives null and the
                // provider is built with null Datacap settings.
                var datacapSettings = _integrationSettingsFactory?.GetPaymentDeviceSettings<WelvaVioDatacapPaymentDeviceSettings>(_locationSettings, _clientInterface.CurrentTerminalId);
                return new DCDirectPaymentProvider(_clientInterface, _locationSettings, _integrationSettingsFactory, loggerFactory, datacapSettings);
            }

            // Any provider type other than DCDirect ends here with null.
            return null;
        }
    }
}
