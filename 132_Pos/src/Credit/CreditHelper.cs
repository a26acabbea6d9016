/*
 * Turns credit-card settings into a processor object and its connection settings by looking up
 * types through reflection. A non-deleted integration of type 1 in the supplied collection takes
 * precedence: its name selects the processor class, and its configuration becomes the connection
 * properties. Without one, the ProcessorType enum name and the matching per-processor options
 * class are used. Type names are built as strings from that name and matched without regard to
 * case, so the enum member, integration name, namespace, class and assembly names must all agree.
 * Nothing is cached, so each call repeats the search and the reflection.
 */
using Syrator.Credit;
using Microsoft.Extensions.Logging;
using Pos.Exceptions;
using Pos.Global.Settings;
using System;
using System.Linq;

namespace Pos.Credit
{
    /// <summary>
    /// Credit Card Helper
    /// </summary>
    public static class CreditHelper
    {
        /// <summary>
        /// Credit Processor Integration Type
        /// </summary>
        private const int creditProcessorIntegrationType = 1;

        #region Private Methods

        /// <summary>
        /// Gets the processor connection properties
        /// </summary>
        private static Type GetCreditProcessorConnectionPropertiesType(string processorType)
        {
            // Check credit assembly first...
            var connectionPropertiesType = Type.GetType($"Syrator.Credit.{processorType}.{processorType}ConnectionProperties, Syrator.Credit.{processorType}", false, true);

            // Not found then check payment (backward compatibility)
            if (connectionPropertiesType is null)
            {
                // The same name is tried again under the Payment namespace and assembly, so a
                // properties class that still lives there is found; for Heartland the two lookups
                // are "Syrator.Credit.Heartland.HeartlandConnectionProperties,
                // Syrator.Credit.Heartland" and then
                // "Syrator.Payment.Heartland.HeartlandConnectionProperties,
                // Syrator.Payment.Heartland".
                connectionPropertiesType = Type.GetType($"Syrator.Payment.{processorType}.{processorType}ConnectionProperties, Syrator.Payment.{processorType}", false, true);
            }

            // Null when neither lookup finds the type, because GetType is called with throwOnError
            // false and reports a missing type by returning null.
            return connectionPropertiesType;
        }

        /// <summary>
        /// Gets a processor
        /// </summary>
        private static Type GetCreditProcessorType(string processorName)
        {
            // The processor class is expected to share its name with its namespace segment and
            // assembly, e.g. "Mercury" resolves "Syrator.Credit.Mercury.Mercury,
            // Syrator.Credit.Mercury"; no Payment fallback is tried here, and a miss returns null.
            return Type.GetType($"Syrator.Credit.{processorName}.{processorName}, Syrator.Credit.{processorName}", false, true);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the processor
        /// </summary>
        /// <param name="processorType">Processor Type</param>
        /// <param name="integrations">Integrations</param>
        /// <param name="loggerFactory">Logger Factory</param>
        /// <exception cref="CreditProcessorNotConfiguredException">No integrations set or unable to initialize the processor using data from the processor type</exception>
        public static IProcessCreditCards GetProcessor(ProcessorType processorType, Integrations integrations, ILoggerFactory loggerFactory)
        {
            // Picks the first integration whose type is 1 and that is not deleted; a null
            // collection or null Values yields null through the ?. chain, the same as having no
            // matching entry.
            var ip_integration = integrations?.Values?.FirstOrDefault(x => x.IntegrationType == creditProcessorIntegrationType && !x.IsDeleted);
            if (ip_integration is null)
            {
                // The exception is thrown only when there is neither an integration nor a
                // processor enum value to fall back on.
                if (processorType == ProcessorType.None)
                {
                    throw new CreditProcessorNotConfiguredException();
                }
            }

            // An integration overrides the enum, so with one present its Name picks the class even
            // if processorType is set. InstantiateProcessor reports failure by returning null, so
            // a type that cannot be found or built reaches the caller as null rather than as an
            // exception.
            return ip_integration is null
                ? InstantiateProcessor(processorType.ToString(), loggerFactory)
                : InstantiateProcessor(ip_integration.Name, loggerFactory);
        }

        /// <summary>
        /// Checks if a credit card integration is available.
        /// </summary>
        /// <param name="processorType">Processor Type</param>
        /// <param name="integrations">Integrations</param>
        public static bool IsProcessorValid(ProcessorType processorType, Integrations integrations)
        {
            var ip_integration = integrations?.Values?.FirstOrDefault(x => x.IntegrationType == creditProcessorIntegrationType && !x.IsDeleted);
            // Uses the same test as the throw in GetProcessor, so true only means a name is
            // available; it does not check that the named type exists or can be constructed.
            if (ip_integration is null && processorType == ProcessorType.None)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Instantiates the processor
        /// </summary>
        /// <param name="processorName">Processor Name</param>
        /// <param name="loggerFactory">Logger Factory</param>
        private static IProcessCreditCards InstantiateProcessor(string processorName, ILoggerFactory loggerFactory)
        {
            // With a null factory the logger is null and every ?. log call below is skipped; the
            // null factory is still passed on to the processor constructor.
            var logger = loggerFactory?.CreateLogger(typeof(CreditHelper));
            try
            {
                logger?.LogInformation($"Initializing {processorName} credit processor");
                var processorType = GetCreditProcessorType(processorName);
                if (processorType != null)
                {
                    // The processor needs a public constructor taking a single ILoggerFactory. If
                    // no constructor matches, or the type does not implement IProcessCreditCards,
                    // the resulting exception is caught below and null is returned.
                    var processor = (IProcessCreditCards)Activator.CreateInstance(processorType, new object[] { loggerFactory });
                    logger?.LogInformation($"Initialized {processorName} credit processor successfully");

                    return processor;
                }

                // Reached when the type lookup returned null; control falls through to the final
                // return null.
                logger?.LogError($"Error initializing {processorName} credit processor");
            }
            catch (Exception e)
            {
                logger?.LogError(e, $"Error initializing {processorName} credit processor");
            }

            // Shared failure result for both a missing type and a thrown exception.
            return null;
        }

        /// <summary>
        /// Gets the processor connection properties
        /// </summary>
        /// <param name="options">Credit Card Options</param>
        /// <param name="integrations">Integrations</param>
        /// <param name="globalProcessorSettings">Global Processor Settings</param>
        /// <param name="localHostAddress">Local Host Address</param>
        /// <param name="forceWebService">Indicates if the web service should be used</param>
        public static ConnectionProperties GetProcessorConnectionProperties(CreditCardOptions options, Integrations integrations, ProcessorSettings globalProcessorSettings, string localHostAddress, bool forceWebService = false)
        {
            // An active integration of type 1 wins outright: its Configuration is wrapped as is,
            // and options, settings and the address arguments are never read, so options may even
            // be null on this path.
            var ip_integration = integrations?.Values?.FirstOrDefault(x => x.IntegrationType == creditProcessorIntegrationType && !x.IsDeleted);
            if (ip_integration != null)
            {
                return new ConnectionProperties(ip_integration.Configuration);
            }

            // From here on options must be non-null; the enum member name, such as Heartland, is
            // the name used in the type lookup.
            var connectionPropertiesType = GetCreditProcessorConnectionPropertiesType(options.ProcessorType.ToString());

            // No properties class in either assembly means there are no connection settings, which
            // is signalled by null.
            if (connectionPropertiesType == null)
            {
                return null;
            }

            // Each case casts ProcessorOptions to the options class for that processor, so a
            // mismatched options object throws InvalidCastException. Each case also passes values
            // in an order that must fit a public constructor on the resolved type, since
            // CreateInstance chooses the constructor from the argument list.
            switch (options.ProcessorType)
            {
                case ProcessorType.DrameMex:
                {
                    // Only a single address is passed for this processor, unlike the cases that
                    // build a two-entry address list.
                    var drameMexOptions = (DrameMexOptions)options.ProcessorOptions;

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        drameMexOptions.Address1,
                        drameMexOptions.ApplicationId,
                        drameMexOptions.DatawireId,
                        drameMexOptions.GroupId,
                        drameMexOptions.MerchantCategoryCode,
                        drameMexOptions.MerchantId,
                        drameMexOptions.ServiceId,
                        drameMexOptions.TerminalId,
                        drameMexOptions.TokenType,
                        drameMexOptions.ECommerceDatawireId,
                        drameMexOptions.ECommerceMerchantCategoryCode,
                        drameMexOptions.ECommerceMerchantId,
                        drameMexOptions.ECommerceGroupId,
                        drameMexOptions.ECommerceTerminalId,
                        drameMexOptions.ECommerceTokenType
                    });
                }
                case ProcessorType.GlobalPayments:
                {
                    var globalPaymentsOptions = (GlobalPaymentsOptions)options.ProcessorOptions;
                    // Both configured addresses go into the list in order without filtering, so an
                    // unset second address is still passed as an entry.
                    var addresses = new System.Collections.Generic.List<string> { globalPaymentsOptions.Address1, globalPaymentsOptions.Address2 };

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        globalPaymentsOptions.Username,
                        globalPaymentsOptions.Password,
                        globalPaymentsOptions.ECommerceUsername,
                        globalPaymentsOptions.ECommercePassword,
                        addresses
                    });
                }
                case ProcessorType.Heartland:
                {
                    var heartlandOptions = (HeartlandOptions)options.ProcessorOptions;
                    var addresses = new System.Collections.Generic.List<string> { heartlandOptions.Address1, heartlandOptions.Address2 };

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        heartlandOptions.LicenseId,
                        heartlandOptions.SiteId,
                        heartlandOptions.DeviceId,
                        heartlandOptions.Username,
                        heartlandOptions.Password,
                        heartlandOptions.ECommerceLicenseId,
                        heartlandOptions.ECommerceSiteId,
                        heartlandOptions.ECommerceDeviceId,
                        heartlandOptions.ECommerceUsername,
                        heartlandOptions.ECommercePassword,
                        addresses
                    });
                }
                case ProcessorType.Hypercom:
                {
                    var hypercomOptions = (HypercomOptions)options.ProcessorOptions;
                    var addresses = new System.Collections.Generic.List<string> { hypercomOptions.Address1, hypercomOptions.Address2 };

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        hypercomOptions.Username,
                        hypercomOptions.Password,
                        hypercomOptions.ECommerceUsername,
                        hypercomOptions.ECommercePassword,
                        addresses
                    });
                }
                case ProcessorType.Mercury:
                {
                    var mercuryOptions = (MercuryOptions)options.ProcessorOptions;
                    var addresses = new System.Collections.Generic.List<string>();
                    var useWebService = false;

                    if (mercuryOptions.UseDialBackup && !forceWebService)
                    {
                        addresses.Add(mercuryOptions.Address1);
                        addresses.Add(mercuryOptions.Address2);
                        if (localHostAddress != null)
                        {
                            addresses.Add(localHostAddress);
                        }
                        addresses.Add("127.0.0.1");
                    }
                    else
                    {
                        useWebService = true;
                        addresses.Add(mercuryOptions.WebServiceAddress1);
                        addresses.Add(mercuryOptions.WebServiceAddress2);
                    }

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        mercuryOptions.MerchantId,
                        mercuryOptions.Password,
                        mercuryOptions.ECommerceMerchantId,
                        mercuryOptions.ECommercePassword,
                        useWebService,
                        addresses
                    });
                }
                // The URL comes from the global settings rather than the per-location options, so
                // globalProcessorSettings and its Tsys section must be non-null for this case.
                case ProcessorType.Tsys:
                {
                    var tsysOptions = (TsysOptions)options.ProcessorOptions;

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        globalProcessorSettings.Tsys.Url,
                        tsysOptions.TransactionKey,
                        tsysOptions.DeviceId,
                        tsysOptions.ECommerceDeviceId
                    });
                }
                // The URL and credentials are taken straight from the options, and no address list
                // is built for this processor.
                case ProcessorType.Vantiv:
                {
                    var vantivOptions = (VantivOptions)options.ProcessorOptions;

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        vantivOptions.BankId,
                        vantivOptions.MerchantId,
                        vantivOptions.TerminalId,
                        vantivOptions.ECommerceBankId,
                        vantivOptions.ECommerceMerchantId,
                        vantivOptions.ECommerceTerminalId,
                        vantivOptions.Url,
                        vantivOptions.Username,
                        vantivOptions.Password
                    });
                }
                case ProcessorType.WorldPay:
                {
                    var worldPayOptions = (WorldPayOptions)options.ProcessorOptions;

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        worldPayOptions.ECommerceStoreId,
                        worldPayOptions.ECommerceTerminalId,
                        worldPayOptions.MerchantId,
                        worldPayOptions.Port,
                        worldPayOptions.StoreId,
                        worldPayOptions.TerminalId,
                        worldPayOptions.Url
                    });
                }
                // None and any unlisted type return null.
                case ProcessorType.None:
                default:
                {
                    return null;
                }
            }
        }

        #endregion
    }
}
