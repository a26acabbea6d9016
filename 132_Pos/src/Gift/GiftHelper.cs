/*
 * Resolves the gift-card processor and its connection settings by reflection, using integration
 * type 2 and the Syrator.Gift namespace and assemblies. A non-deleted integration of that type
 * wins: its name selects the processor class, and its configuration becomes the connection
 * properties. Without one, the GiftProcessorType enum name and the matching gift options class are
 * used. Type names are built from that name and matched without regard to case, so the enum
 * member, namespace, class and assembly names must line up. For some processors the connection
 * settings also draw on the group-level or global settings passed in alongside the options.
 */
using Syrator.Credit;
using Microsoft.Extensions.Logging;
using Pos.Exceptions;
using Pos.Groups;
using Pos.Global.Settings;
using System;
using System.Linq;

namespace Pos.Gift
{
    /// <summary>
    /// Gift Helper
    /// </summary>
    public static class GiftHelper
    {
        /// <summary>
        /// Gift Processor Integration Type
        /// </summary>
        private const int giftProcessorIntegrationType = 2;

        #region Private Methods

        /// <summary>
        /// Gets the processor connection properties
        /// </summary>
        private static Type GetGiftProcessorConnectionPropertiesType(string processorType)
        {
            // Check gift assembly first...
            var connectionPropertiesType = Type.GetType($"Syrator.Gift.{processorType}.{processorType}ConnectionProperties, Syrator.Gift.{processorType}", false, true);

            // Not found then check payment (backward compatibility)
            if (connectionPropertiesType is null)
            {
                // Falls back to the Payment namespace and assembly; for Givex the two lookups are
                // "Syrator.Gift.Givex.GivexConnectionProperties, Syrator.Gift.Givex" and then
                // "Syrator.Payment.Givex.GivexConnectionProperties, Syrator.Payment.Givex".
                connectionPropertiesType = Type.GetType($"Syrator.Payment.{processorType}.{processorType}ConnectionProperties, Syrator.Payment.{processorType}", false, true);
            }

            // Null when neither lookup finds the type, since throwOnError is false on both calls.
            return connectionPropertiesType;
        }

        /// <summary>
        /// Gets a processor
        /// </summary>
        private static Type GetGiftProcessorType(string processorName)
        {
            // The class name repeats the namespace segment and the assembly name, e.g. Svs
            // resolves "Syrator.Gift.Svs.Svs, Syrator.Gift.Svs"; no Payment fallback is tried, and
            // a miss gives null.
            return Type.GetType($"Syrator.Gift.{processorName}.{processorName}, Syrator.Gift.{processorName}", false, true);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the processor
        /// </summary>
        /// <param name="processorType">Processor Type</param>
        /// <param name="integrations">Integrations</param>
        /// <param name="loggerFactory">Logger Factory</param>
        /// <exception cref="GiftProcessorNotConfiguredException">No integrations set or unable to initialize the gift processor using data from the processor type</exception>
        public static IProcessGiftCards GetProcessor(GiftProcessorType processorType, Integrations integrations, ILoggerFactory loggerFactory)
        {
            // Takes the first non-deleted integration of type 2; a null collection or null Values
            // gives null, which is treated the same as no match.
            var gc_integration = integrations?.Values?.FirstOrDefault(x => x.IntegrationType == giftProcessorIntegrationType && !x.IsDeleted);
            if (gc_integration is null)
            {
                // Throws only when there is no integration and also no enum value to use instead.
                if (processorType == GiftProcessorType.None)
                {
                    throw new GiftProcessorNotConfiguredException();
                }
            }

            // The integration's Name takes precedence over processorType. A type that cannot be
            // found or constructed comes back from InstantiateProcessor as null, not as an
            // exception.
            return gc_integration is null
                ? InstantiateProcessor(processorType.ToString(), loggerFactory)
                : InstantiateProcessor(gc_integration.Name, loggerFactory);
        }

        /// <summary>
        /// Instantiates the processor
        /// </summary>
        /// <param name="processorName">Processor Name</param>
        /// <param name="loggerFactory">Logger Factory</param>
        private static IProcessGiftCards InstantiateProcessor(string processorName, ILoggerFactory loggerFactory)
        {
            // loggerFactory must be non-null here, because it is dereferenced directly and outside
            // the try block, so a failure in this call reaches the caller instead of producing
            // null.
            var logger = loggerFactory.CreateLogger(typeof(GiftHelper));
            try
            {
                logger?.LogInformation($"Initializing {processorName} gift processor");
                var processorType = GetGiftProcessorType(processorName);
                if (processorType != null)
                {
                    // Needs a public constructor taking one ILoggerFactory and a type implementing
                    // IProcessGiftCards; a missing constructor or a failed cast throws, and that
                    // exception is caught below.
                    var processor = (IProcessGiftCards)Activator.CreateInstance(processorType, new object[] { loggerFactory });
                    logger?.LogInformation($"Initialized {processorName} gift processor successfully");

                    return processor;
                }

                // The type lookup returned null, so control falls through to the final return
                // null.
                logger?.LogError($"Error initializing {processorName} gift processor");
            }
            catch (Exception e)
            {
                logger?.LogError(e, $"Error initializing {processorName} gift processor");
            }

            // Shared failure result for both a missing type and a caught exception.
            return null;
        }

        /// <summary>
        /// Gets the processor connection properties
        /// </summary>
        /// <param name="options">Gift Card Options</param>
        /// <param name="integrations">Integrations</param>
        /// <param name="groupProcessorSettings">Group Processor Settings</param>
        /// <param name="globalProcessorSettings">Global Processor Settings</param>
        /// <param name="localHostAddress">Local Host Address</param>
        /// <param name="forceWebService">Indicates if the web service should be used</param>
        public static ConnectionProperties GetProcessorConnectionProperties(GiftCardOptions options, Integrations integrations, GroupProcessorSettings groupProcessorSettings, ProcessorSettings globalProcessorSettings, string localHostAddress, bool forceWebService = false)
        {
            // An active type-2 integration short-circuits everything: its Configuration is wrapped
            // directly, and neither options nor the settings objects are read, so they may be null
            // on this path.
            var gc_integration = integrations?.Values?.FirstOrDefault(x => x.IntegrationType == giftProcessorIntegrationType && !x.IsDeleted);
            if (gc_integration != null)
            {
                return new ConnectionProperties(gc_integration.Configuration);
            }

            // From here on options must be non-null; its enum member name drives the type lookup.
            var connectionPropertiesType = GetGiftProcessorConnectionPropertiesType(options.ProcessorType.ToString());

            if (connectionPropertiesType == null)
            {
                return null;
            }

            // Each case casts ProcessorOptions to that processor's gift options class, which
            // throws InvalidCastException on a mismatch. Each case also passes arguments whose
            // order and types must fit a public constructor of the resolved properties class.
            switch (options.ProcessorType)
            {
                case GiftProcessorType.DrameMex:
                {
                    // This processor gets the longest argument list, including alternate merchant
                    // ids for store and e-commerce use plus a retry count and delay, all taken
                    // straight from the options.
                    var drameMexOptions = (DrameMexGiftOptions)options.ProcessorOptions;

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        drameMexOptions.Address1,
                        drameMexOptions.ApplicationId,
                        drameMexOptions.DatawireId,
                        drameMexOptions.GroupId,
                        drameMexOptions.MerchantCategoryCode,
                        drameMexOptions.MerchantId,
                        drameMexOptions.AlternateMerchantId,
                        drameMexOptions.ServiceId,
                        drameMexOptions.TerminalId,
                        drameMexOptions.TokenType,
                        drameMexOptions.ECommerceDatawireId,
                        drameMexOptions.ECommerceMerchantCategoryCode,
                        drameMexOptions.ECommerceMerchantId,
                        drameMexOptions.ECommerceAlternateMerchantId,
                        drameMexOptions.ECommerceGroupId,
                        drameMexOptions.ECommerceTerminalId,
                        drameMexOptions.ECommerceTokenType,
                        drameMexOptions.RetryCount,
                        drameMexOptions.RetryDelay
                    });
                }
                case GiftProcessorType.Givex:
                {
                    var givexOptions = (GivexGiftOptions)options.ProcessorOptions;

                    // Both addresses are passed in order without filtering, so an unset Address2
                    // still takes a slot in the list.
                    var addresses = new System.Collections.Generic.List<string> { givexOptions.Address1, givexOptions.Address2 };

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        givexOptions.UserId,
                        givexOptions.Password,
                        givexOptions.Token,
                        addresses
                    });
                }
                case GiftProcessorType.Heartland:
                {
                    var heartlandOptions = (HeartlandGiftOptions)options.ProcessorOptions;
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
                case GiftProcessorType.Mercury:
                {
                    var mercuryOptions = (MercuryGiftOptions)options.ProcessorOptions;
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
                // The URL and credentials all come from the options, and no address list is built.
                case GiftProcessorType.Paytronix:
                {
                    var paytronixOptions = (PaytronixGiftOptions)options.ProcessorOptions;

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        paytronixOptions.Username,
                        paytronixOptions.Password,
                        paytronixOptions.MerchantId,
                        paytronixOptions.StoreCode,
                        paytronixOptions.Url
                    });
                }
                case GiftProcessorType.Svs:
                {
                    var svsOptions = (SvsGiftOptions)options.ProcessorOptions;
                    // Host and port come from the global settings, while the merchant, store and
                    // division numbers come from the options, so globalProcessorSettings.Svs must
                    // be set.
                    var giftProcessor = globalProcessorSettings.Svs;

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        giftProcessor.Host,
                        giftProcessor.Port,
                        svsOptions.MerchantNumber,
                        svsOptions.StoreNumber,
                        svsOptions.DivisionNumber
                    });
                }
                case GiftProcessorType.Tcc:
                {
                    var tccOptions = (TccGiftOptions)options.ProcessorOptions;
                    // Tcc draws on three sources: client ids from the group settings, the global
                    // unique id and the URL from the global settings, and location data from the
                    // options. Both groupProcessorSettings and globalProcessorSettings must
                    // therefore be non-null.
                    var giftProcessor = groupProcessorSettings.Tcc;
                    var processorSettings = globalProcessorSettings.Tcc;

                    // When unset, the nullable ClientId and ClientLocationId are replaced by 0, so
                    // the constructor receives 0 instead of null; ClientUniqueId is passed through
                    // as is.
                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        giftProcessor.ClientId ?? 0,
                        tccOptions.ClientLocationId ?? 0,
                        giftProcessor.ClientUniqueId,
                        processorSettings.GlobalUniqueId,
                        tccOptions.PrintReceiptLines,
                        processorSettings.Url
                    });
                }
                case GiftProcessorType.Valutec:
                {
                    var valutecOptions = (ValutecGiftOptions)options.ProcessorOptions;
                    // Only the terminal id has an e-commerce counterpart here; the client key is
                    // the same for both.
                    var addresses = new System.Collections.Generic.List<string> { valutecOptions.Address1, valutecOptions.Address2 };

                    return (ConnectionProperties)Activator.CreateInstance(connectionPropertiesType, new object[]
                    {
                        valutecOptions.ClientKey,
                        valutecOptions.TerminalId,
                        valutecOptions.ECommerceTerminalId,
                        addresses
                    });
                }
                case GiftProcessorType.Vantiv:
                {
                    var vantivOptions = (VantivGiftOptions)options.ProcessorOptions;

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
                case GiftProcessorType.WorldPay:
                {
                    var worldPayOptions = (WorldPayGiftOptions)options.ProcessorOptions;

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
                // None and any unlisted type return null, just like a missing connection
                // properties type.
                case GiftProcessorType.None:
                default:
                {
                    return null;
                }
            }
        }

        #endregion
    }
}
