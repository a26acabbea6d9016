/*
 * Chooses and builds the loyalty provider for the POS client. CreateExternalLoyaltyProvider first
 * lets CheckAppSettings apply an appSettings override, which writes a provider and its options
 * into the shared location settings. It then reads the lowered provider name through the
 * integration settings factory. Any name other than empty, none or custom becomes a plugin file
 * name in a Loyalty folder beside this assembly; that assembly is loaded by reflection, and its
 * first IExternalLoyaltyProvider type is built with a LoyaltyConstructorParameters bundle. Load
 * failures are logged and give null, and a ClientException from the earlier steps is shown in a
 * message box and also gives null.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Syrator.Integration.Settings;
using Syrator.Services;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Settings;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;

namespace Pos.Loyalty.Core
{
    using ServiceProvider = Syrator.Services.ServiceProvider;

    internal class ExternalLoyaltyProviderFactory
    {
        /// <summary>
        /// Evaluated on every access, so each log call resolves the logger factory again and
        /// creates a fresh logger.
        /// </summary>
        private static ILogger<ExternalLoyaltyProviderFactory> Logger => ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true).CreateLogger<ExternalLoyaltyProviderFactory>() ?? new Microsoft.Extensions.Logging.Abstractions.NullLogger<ExternalLoyaltyProviderFactory>();
        /// <summary>
        /// The same object as PosWindowsClient.ClientInterface, which GetLoyaltyProviderName hands
        /// to the settings factory; the SetHardcoded methods write through this property.
        /// </summary>
        private static Pos.Settings.LocationSettings Settings => PosWindowsClient.ClientInterface;

        /// <summary>
        /// Checks six appSettings flags in a fixed order and applies only the first one that parses
        /// as true, returning right after it, so when several are true the earliest here wins. A
        /// missing key reads as null and is skipped. A value bool.TryParse cannot read, such as
        /// "yes", leaves the flag false. With no flag true, nothing changes.
        /// </summary>
        private static void CheckAppSettings()
        {
            var useHardcodedBeanstalkConfiguration = ConfigurationManager.AppSettings["useHardcodedBeanstalkConfiguration"];
            if (useHardcodedBeanstalkConfiguration != null)
            {
                var shouldUseHardcodedBeanstalkConfiguration = false;
                bool.TryParse(useHardcodedBeanstalkConfiguration, out shouldUseHardcodedBeanstalkConfiguration);
                if (shouldUseHardcodedBeanstalkConfiguration)
                {
                    SetHardcodedBeanstalkSettings();
                    return;
                }
            }
            var useHardcodedGivexConfiguration = ConfigurationManager.AppSettings["useHardcodedGivexConfiguration"];
            if (useHardcodedGivexConfiguration != null)
            {
                var shouldUseHardcodedGivexConfiguration = false;
                bool.TryParse(useHardcodedGivexConfiguration, out shouldUseHardcodedGivexConfiguration);
                if (shouldUseHardcodedGivexConfiguration)
                {
                    SetHardcodedGivexSettings();
                    return;
                }
            }
            var useHardcodedHeartlandLoyaltyConfiguration = ConfigurationManager.AppSettings["useHardcodedHeartlandLoyaltyConfiguration"];
            if (useHardcodedHeartlandLoyaltyConfiguration != null)
            {
                var shouldUseHardcodedHeartlandLoyaltyConfiguration = false;
                bool.TryParse(useHardcodedHeartlandLoyaltyConfiguration, out shouldUseHardcodedHeartlandLoyaltyConfiguration);
                if (shouldUseHardcodedHeartlandLoyaltyConfiguration)
                {
                    SetHardcodedHeartlandSettings();
                    return;
                }
            }
            var useHardcodedPaytronixLoyaltyConfiguration = ConfigurationManager.AppSettings["useHardcodedPaytronixLoyaltyConfiguration"];
            if (useHardcodedPaytronixLoyaltyConfiguration != null)
            {
                var shouldUseHardcodedPaytronixdConfiguration = false;
                bool.TryParse(useHardcodedPaytronixLoyaltyConfiguration, out shouldUseHardcodedPaytronixdConfiguration);
                if (shouldUseHardcodedPaytronixdConfiguration)
                {
                    SetHardcodedPaytronixSettings();
                    return;
                }
            }
            var useHardcodedFenletecLoyaltyConfiguration = ConfigurationManager.AppSettings["useHardcodedFenletecLoyaltyConfiguration"];
            if (useHardcodedFenletecLoyaltyConfiguration != null)
            {
                var shouldUseHardcodedFenletecConfiguration = false;
                bool.TryParse(useHardcodedFenletecLoyaltyConfiguration, out shouldUseHardcodedFenletecConfiguration);
                if (shouldUseHardcodedFenletecConfiguration)
                {
                    SetHardcodedFenletecSettings();
                    return;
                }
            }
            var useHardcodedSessionMLoyaltyConfiguration = ConfigurationManager.AppSettings["useHardcodedSessionMLoyaltyConfiguration"];
            if (useHardcodedSessionMLoyaltyConfiguration != null)
            {
                var shouldUseHardcodedSessionMConfiguration = false;
                bool.TryParse(useHardcodedSessionMLoyaltyConfiguration, out shouldUseHardcodedSessionMConfiguration);
                if (shouldUseHardcodedSessionMConfiguration)
                {
                    SetHardcodedSessionMSettings();
                    return;
                }
            }
        }

        /// <summary>
        /// Lowered with the invariant culture so it compares equal to enum names lowered the same
        /// way, e.g. LoyaltyProvider.None gives "none"; this lowered text also goes into the plugin
        /// file name.
        /// </summary>
        public static string GetLoyaltyProviderName()
        {
            return ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>()
                .GetLoyaltyProviderName(PosWindowsClient.ClientInterface)
                .ToString()
                .ToLowerInvariant();
        }

        /// <summary>
        /// Passes the name and the current client interface to the settings factory and returns its
        /// answer unchanged.
        /// </summary>
        public static bool GetAllowSyratorCustomerUsage(string loyaltyProviderName)
        {
            return ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>()
                .GetAllowSyratorCustomerUsage(loyaltyProviderName, PosWindowsClient.ClientInterface);
        }

        /// <summary>
        /// Returns null for an empty name, for none or custom, after a ClientException, or on any
        /// loading failure, so callers must handle a null provider.
        /// </summary>
        public static IExternalLoyaltyProvider CreateExternalLoyaltyProvider(IOrderingFunctionHelper orderingFunctionHelper)
        {
            try
            {
                // Runs before the name is read, so any override is already written into the client
                // interface by the time that same object is passed to GetLoyaltyProviderName.
                CheckAppSettings();

                var loyaltyProviderName = GetLoyaltyProviderName();

                if (loyaltyProviderName != string.Empty)
                {
                    if (loyaltyProviderName == LoyaltyProvider.None.ToString().ToLowerInvariant())
                    {
                        return null;
                    }

                    // Custom also ends in null; only the remaining names reach dynamic loading.
                    if (loyaltyProviderName != LoyaltyProvider.Custom.ToString().ToLowerInvariant())
                    {
                        // If the loaded type derives from LoyaltyProviderBase, its constructor
                        // rejects a bundle in which any of these properties is null. That
                        // exception is raised inside Activator and is caught and logged in
                        // CreateLoyaltyProviderDynamically, so the result is null.
                        return CreateLoyaltyProviderDynamically(loyaltyProviderName, new LoyaltyConstructorParameters
                        {
                            ClientInterface = PosWindowsClient.ClientInterface,
                            LoggerFactory = ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true),
                            OrderingFunctionHelper = orderingFunctionHelper,
                            OwnerWindow = WindowHelper.ActiveWindow<PosMainWindow>(),
                            OrderingPrintService = ServiceProvider.Instance.ResolveInstance<IOrderingPrintService>(),
                            IntegrationSettingsFactory = ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>()
                        });
                    }
                }
            }
            catch (ClientException ex)
            {
                // Only a ClientException is turned into a message box; any other exception from
                // the steps above propagates to the caller.
                PosClientMessageBox.Show(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// For the name "sample", the file looked for is Pos.Loyalty.sample.dll in a Loyalty folder
        /// next to the executing assembly. The path is joined with backslashes, so it has Windows
        /// form.
        /// </summary>
        private static IExternalLoyaltyProvider CreateLoyaltyProviderDynamically(string loyaltyProviderName, LoyaltyConstructorParameters loyaltyConstructorArguments)
        {
            var externalLoyaltyAssemblyFileName = $"Pos.Loyalty.{loyaltyProviderName}.dll";
            var solutionPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Loyalty\\" + externalLoyaltyAssemblyFileName;
            Logger?.LogDebug("Locating " + externalLoyaltyAssemblyFileName + " at " + solutionPath);

            if (File.Exists(solutionPath))
            {
                try
                {
                    Logger?.LogInformation("Located " + externalLoyaltyAssemblyFileName + " at " + solutionPath);
                    // GetTypes loads every type in the assembly; if one cannot load, it throws
                    // ReflectionTypeLoadException, which the catch below logs, giving null.
                    var types = Assembly.LoadFrom(solutionPath).GetTypes();
                    // Takes the first type that implements IExternalLoyaltyProvider, so when there
                    // are several, the choice follows the order GetTypes returns.
                    var loyaltyTypeName = types.FirstOrDefault(x => typeof(IExternalLoyaltyProvider).IsAssignableFrom(x));
                    // No matching type is not logged; it falls through to the final return null.
                    if (loyaltyTypeName != null)
                    {
                        // Needs a public constructor taking one LoyaltyConstructorParameters
                        // argument. Without it, CreateInstance throws MissingMethodException. An
                        // exception thrown by the constructor arrives wrapped in
                        // TargetInvocationException. Both are caught below.
                        return (IExternalLoyaltyProvider) Activator.CreateInstance(loyaltyTypeName, loyaltyConstructorArguments);
                    }
                }
                catch (Exception ex)
                {
                    Logger?.LogError(ex, "Error loading " + externalLoyaltyAssemblyFileName);
                }
            }
            else
            {
                Logger?.LogError("Unable to locate " + solutionPath);
            }

            return null;
        }

        /// <summary>
        /// Sets the provider enum and replaces the whole options object, so option values loaded
        /// earlier are dropped and any property not set here keeps its type default.
        /// </summary>
        private static void SetHardcodedBeanstalkSettings()
        {
            Settings.Options.Loyalty.LoyaltyProvider = LoyaltyProvider.Beanstalk;
            Settings.Options.Loyalty.ProviderOptions = new BeanstalkLoyaltyProviderOptions()
            {
                Address1 = "https://engage.beanstalkdata.com",
                Address2 = "https://proc.beanstalkdata.com",
                CustomerKey = "YOUR_CUSTOMER_KEY",
                Password = "YOUR_PASSWORD",
                Username = "YOUR_USERNAME"
            };
        }

        /// <summary>
        /// Same replace-everything pattern as above, with the options type this provider uses.
        /// </summary>
        private static void SetHardcodedGivexSettings()
        {
            Settings.Options.Loyalty.LoyaltyProvider = LoyaltyProvider.Givex;
            Settings.Options.Loyalty.ProviderOptions = new GivexLoyaltyProviderOptions()
            {
                Address1 = "https://dev-dataconnect.givex.com",
                Password = "YOUR_PASSWORD",
                Port1 = 50104,
                Username = "YOUR_USERNAME",
                ShowAccountBalanceOnCustomerAssign = true,
                ShowRewardsOnCustomerAssign = false
            };
        }

        /// <summary>
        /// Fills two credential sets in one options object: the main one and the one under the
        /// ECommerce properties.
        /// </summary>
        private static void SetHardcodedHeartlandSettings()
        {
            Settings.Options.Loyalty.LoyaltyProvider = LoyaltyProvider.Heartland;
            Settings.Options.Loyalty.ProviderOptions = new HeartlandLoyaltyProviderOptions
            {
                Address1 = "https://posgateway.cert.secureexchange.net/Hps.Exchange.PosGateway.stateful/posgatewayservice.asmx",
                Password = "YOUR_PASSWORD",
                DeviceId = 1414590,
                LicenseId = 20765,
                SiteId = 20766,
                Username = "YOUR_USERNAME",
                ECommerceDeviceId = 1519307,
                ECommerceLicenseId = 20848,
                ECommercePassword = "YOUR_ECOMMERCE_PASSWORD",
                ECommerceSiteId = 20849,
                ECommerceUsername = "YOUR_ECOMMERCE_USERNAME",
                ShowAccountBalanceOnCustomerAssign = true,
                ShowRewardsOnCustomerAssign = false
            };
        }

        private static void SetHardcodedPaytronixSettings()
        {
            Settings.Options.Loyalty.LoyaltyProvider = LoyaltyProvider.Paytronix;
            Settings.Options.Loyalty.ProviderOptions = new PaytronixLoyaltyOptions
            {
                Password = "YOUR_PASSWORD",
                MerchantId = 76,
                StoreCode = "7171",
                Url = "https://www.train.paytronix.com:1283",
                Username = "YOUR_USERNAME"
            };
        }

        private static void SetHardcodedFenletecSettings()
        {
            Settings.Options.Loyalty.LoyaltyProvider = LoyaltyProvider.Fenletec;
            Settings.Options.Loyalty.ProviderOptions = new FenletecLoyaltyProviderOptions
            {
                BaseUrl1 = "https://sandbox.fenletec.com/api/pos",
                BaseUrl2 = "https://isl.fenletec.com",
                DiscountId = 640385627,
                LocationKey = "YOUR_LOCATION_KEY"
            };
        }

        /// <summary>
        /// Besides the regular discount id, this options object carries an offline discount id and
        /// an offline message.
        /// </summary>
        private static void SetHardcodedSessionMSettings()
        {
            Settings.Options.Loyalty.LoyaltyProvider = LoyaltyProvider.SessionM;
            Settings.Options.Loyalty.ProviderOptions = new SessionMLoyaltyProviderOptions
            {
                BaseUrl = "https://uat.cloudpos.svc.loyaltr.ee/api/2.0/",
                ClientID = "YOUR_CLIENT_ID",
                StoreID = "YOUR_STORE_ID",
                APIKey = "YOUR_API_KEY",
                DiscountId = 640385627,
                OfflineDiscountId = 640385634,
                OfflineDiscountMessage = "SessionM is offline"
            };
        }
    }
}
