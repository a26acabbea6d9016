/*
 * Builds an IExternalPaymentProvider by resolving a provider class from a processor name and
 * instantiating it through reflection. The location-settings and name-based entry points lead
 * either to the options-based path, which throws for an unconfigured or unlisted processor, or
 * straight to dynamic creation, which returns null when no type is found or construction fails.
 * Provider classes need a public constructor taking group settings, options, global settings,
 * location settings and a logger factory, in that order.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.ExternalPayments;
using Pos.Global.Settings;
using Pos.Groups;
using Pos.Library.ExternalPayments;
using Pos.Settings;

namespace Pos.Library.ExternalPayments
{
    public static class ExternalPaymentHelper
    {
        public static IExternalPaymentProvider GetProcessor(
            LocationSettings locationSettings,
            ExternalProcessorSettings globalExternalProcessorSettings,
            ILoggerFactory loggerFactory,
            GroupClientSettings groupSettings
        )
        {
            // The adapter is wrapped in a delegate, so it is only built when the chosen processor
            // needs location settings.
            return GetProcessor(
                locationSettings.Options.Payment.ExternalPayment,
                globalExternalProcessorSettings,
                loggerFactory,
                () => new ExternalPaymentLocationSettingsAdapter(locationSettings),
                () => groupSettings
            );
        }

        public static IExternalPaymentProvider GetProcessor(
            ExternalPaymentOptions options,
            ExternalProcessorSettings globalExternalProcessorSettings,
            ILoggerFactory loggerFactory,
            Func<IExternalPaymentLocationSettings> getLocationSettings,
            Func<GroupClientSettings> getGroupSettings
        )
        {
            // Group settings are fetched before the switch, so this delegate runs even when the
            // processor is None and an exception follows.
            var groupClientSettings = getGroupSettings();

            switch (options.Processor)
            {
                case ExternalProcessorType.None:
                    throw new ExternalPaymentProcessorNotConfiguredException();
                case ExternalProcessorType.LevelUp:
                case ExternalProcessorType.Fenletec:
                    var locationSettings = getLocationSettings();
                    // The enum name becomes the type key; for example LevelUp resolves types in
                    // the Pos.ExternalPayments.LevelUp namespace and assembly.
                    return CreateExternalPaymentProviderDynamically(options.Processor.ToString(), options, globalExternalProcessorSettings,
                        groupClientSettings, locationSettings, loggerFactory);
            }

            // Reached by any processor value not listed above.
            throw new NotSupportedException();
        }

        public static IExternalPaymentProvider GetProcessor(
            string externalPaymentProviderName,
            LocationSettings locationSettings,
            ExternalProcessorSettings globalExternalProcessorSettings,
            ILoggerFactory loggerFactory,
            GroupClientSettings groupSettings
        )
        {
            // Case-insensitive match on the name of the location's processor routes through the
            // location-settings path, so that processor gets options and location settings. Any
            // other non-empty name is loaded with null options and null location settings, and its
            // constructor must accept those nulls.
            if (externalPaymentProviderName != null && externalPaymentProviderName.ToUpper().Equals(locationSettings?.Options.Payment.ExternalPayment.Processor.ToString().ToUpper()))
            {
                return GetProcessor(locationSettings, globalExternalProcessorSettings, loggerFactory, groupSettings);
            }
            // With null locationSettings the null-conditional chain yields null and Equals is
            // false, so a non-empty name ends up here.
            if (!string.IsNullOrEmpty(externalPaymentProviderName))
            {
                return CreateExternalPaymentProviderDynamically(externalPaymentProviderName, null, globalExternalProcessorSettings, groupSettings, null, loggerFactory);
            }
            // Reached only for a null or empty name.
            throw new ExternalPaymentProcessorNotConfiguredException();
        }

        private static IExternalPaymentProvider CreateExternalPaymentProviderDynamically(
            string processorType,
            ExternalPaymentOptions options,
            ExternalProcessorSettings globalExternalProcessorSettings,
            GroupClientSettings groupClientSettings,
            IExternalPaymentLocationSettings locationSettings,
            ILoggerFactory loggerFactory
        )
        {
            ILogger logger = null;
            try
            {
                // A failure in CreateLogger is caught too, but logger is then still null and
                // nothing gets logged.
                logger = loggerFactory.CreateLogger(typeof(ExternalPaymentHelper));

                var providerType = GetTypeProvider(processorType);

                if (providerType != null)
                {
                    logger?.LogInformation("Loading ExternalPaymentProvider " + providerType.FullName);
                    // Arguments bind positionally to a public constructor; a missing or mismatched
                    // constructor throws, and the catch turns that into a null result.
                    return (IExternalPaymentProvider)Activator.CreateInstance(providerType, groupClientSettings, options, globalExternalProcessorSettings, locationSettings, loggerFactory);
                }
            }
            catch (Exception e)
            {
                logger?.LogError(e, "Error creating instance of " + processorType);
            }

            // Null comes back both when no type matches and after a logged failure, so callers
            // must handle a null provider.
            return null;
        }

        public static Type GetTypeProvider(string processorType)
        {
            // The lookup ignores case and does not throw; for "LevelUp" it tries
            // LevelUpExternalPaymentProvider in assembly Pos.ExternalPayments.LevelUp, then
            // LevelUpExternalPaymentProviderBase in Pos.ExternalPayments.LevelUp.Core.
            var type = Type.GetType($"Pos.ExternalPayments.{processorType}.{processorType}ExternalPaymentProvider, Pos.ExternalPayments.{processorType}", false, true);
            if (type == null)
            {
                type = Type.GetType($"Pos.ExternalPayments.{processorType}.{processorType}ExternalPaymentProviderBase, Pos.ExternalPayments.{processorType}.Core", false, true);
            }
            return type;
        }
    }
}
