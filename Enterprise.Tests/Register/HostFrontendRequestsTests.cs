using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Castle.DynamicProxy;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Payment.ExternalProcessor;
using Pos;
using Pos.Global.Settings;
using Pos.InStoreClientService.Hosting;
using Pos.InStoreClientServiceProxy;
using Pos.Windows;
using Pos.Windows.Connectivity;
using Pos.Windows.Service;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Foundation.Hosting;
using Syrator.Integration.Settings;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;
using FeatureFlag = Pos.InStoreClientService.Data.FeatureFlag;
using GroupSettings = Pos.InStoreClientService.Data.GroupSettings;
using LocationSettings = Pos.Settings.LocationSettings;
using RegisterTerminal = Pos.Clients.RegisterTerminal;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// What a register of a group takes from the data center through the POS service the hosting
    /// register hosts: the group's and the global settings, the labor schedule and the group's
    /// locations, which the host takes from its in-store frontend service (the stand-in) and keeps,
    /// and the host's token at that service for a terminal whose own sign-in failed.
    /// </summary>
    [Collection("Run apart")] // the hosting register's client and its host are the process's
    public class HostFrontendRequestsTests
    {
        private const string Key = "0123456789ABCDEF0123456789ABCDEF";

        private static LocationSettings Settings()
        {
            var settings = new LocationSettings { LocationId = Guid.NewGuid(), LocationSystemName = "Main" };
            settings.Options.Location.Country = "US";
            settings.Terminals.Add(4, new RegisterTerminal { Id = 4, Number = 4, Name = "Register 4", Active = true });
            settings.Options.Payment.CreditCard.ProcessorType = ProcessorType.Tsys;
            settings.Options.Payment.CreditCard.ProcessorOptions = new TsysOptions { DeviceId = "88000001", ECommerceDeviceId = "88000002", TransactionKey = Key };
            return settings;
        }

        /// <summary>
        /// Register 4 of the location connected to the hosting register's POS service, as its
        /// connection's proxy; the data center's group and global settings held by the stand-in.
        /// </summary>
        private static void AtRegister(LocationSettings settings, string tsysUrl, Action<HostingRegister, ClientInterface> run, Action<Stubs.InStoreFrontendService.InStoreFrontendServiceStandIn> frontendService = null)
        {
            using (var host = new HostingRegister(settings, 4, null, frontendService))
            {
                var connection = new PosServiceClientConnection(NullLoggerFactory.Instance, new ConnectionSettings { EndPoint = new IPEndPointSettings { Host = "127.0.0.1", Port = host.Port } }, false, Guid.Empty, Guid.NewGuid());
                var registerConnection = (PosWindowsClientConnection)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PosWindowsClientConnection));
                try
                {
                    connection.Initialize();
                    typeof(PosServiceClientConnection).GetProperty(nameof(PosServiceClientConnection.PosService)).SetValue(registerConnection, connection.PosService);
                    ClientInterface.ConnectionOverride = registerConnection;
                    var register = PosWindowsClient.ClientInterface;
                    register.CurrentTerminalId = 4;
                    register.Assign(settings);
                    host.FrontendService.GlobalSettingsXml = Syrator.Foundation.XmlSerializer.WriteObject("GlobalSettings",
                        new GlobalSettings { Payments = { Processor = { Tsys = new TsysSettings { Url = tsysUrl } } } });
                    host.FrontendService.GlobalSettingsVersion = 3;
                    host.FrontendService.GroupSettingsXml = Syrator.Foundation.XmlSerializer.WriteObject("GroupSettings", new GroupSettings { EncodeOrderIds = true });
                    host.FrontendService.GroupSettingsVersion = 2;
                    run(host, register);
                }
                finally
                {
                    ClientInterface.ConnectionOverride = null;
                    connection.Terminate();
                }
            }
        }

        [Fact]
        public void AGroupsRegisterTakesTheGlobalAndGroupSettingsThroughItsHostAndItsCardSaleGoesToTheTsysUrlTheyName()
        {
            using (var tsys = new TsysHost("88000001", Key))
            {
                AtRegister(Settings(), tsys.Url, (host, register) =>
                {
                    // As 179's GlobalSettingsService and GroupSettingsService take them.
                    register.GlobalSettings = register.GetGlobalSettings(0);
                    register.GroupSettings = register.GetGroupSettings(0);
                    Assert.Equal((3, 2, true), (register.GlobalSettings.Version, register.GroupSettings.Version, register.GroupSettings.EncodeOrderIds));

                    // As 128's CreditCardService reads them for the sale.
                    var integrationSettings = new IntegrationSettingsFactory(NullLogger.Instance, new Credit.ProcessorTestSupport.NoStore(), new Credit.ProcessorTestSupport.NoFlags());
                    var properties = new CreditHelper().GetProcessorConnectionProperties(register.Settings, integrationSettings,
                        register.GroupSettings.ProcessorSettings, register.GlobalSettings.Payments.Processor);
                    var processor = LoadCredit(integrationSettings.GetCreditProviderName(register.Settings));
                    Assert.True(processor.PreAuth(MerchantAccountType.Unknown, properties, DateTime.Today, "1001", 12.50m, 12.50m, new Card(), "123", null,
                        new CreditCardTransactionInfo { TerminalTransactionNumber = 1, CardType = CardType.Visa }, out var approved));
                    Assert.Equal(12.50m, approved);
                    Assert.Single(tsys.Ledger.Authorizations);
                });
            }
        }

        [Fact]
        public void WithTheFrontendServiceDownTheHostServesTheSettingsAndLaborScheduleItKept()
        {
            AtRegister(Settings(), "http://127.0.0.1:1/", (host, register) =>
            {
                host.FrontendService.LaborSchedules[DateTime.Today] = LaborSchedule(DateTime.Today);
                register.GetGlobalSettings(0);
                register.GetGroupSettings(0);
                register.GetLaborSchedule(DateTime.Today);

                host.FrontendService.Dispose();
                var global = register.GetGlobalSettings(0);
                Assert.Equal((3, "http://127.0.0.1:1/"), (global.Version, global.Payments.Processor.Tsys.Url));
                Assert.Equal(2, register.GetGroupSettings(0).Version);
                Assert.Equal(9, register.GetLaborSchedule(DateTime.Today).Shifts.Single().EmployeeId);
            });
        }

        [Fact]
        public void TheLaborScheduleAndTheGroupsLocationsTheFrontendServiceHoldsReachTheRegisterThroughItsHost()
        {
            var settings = Settings();
            AtRegister(settings, "http://127.0.0.1:1/", (host, register) =>
            {
                host.FrontendService.LaborSchedules[DateTime.Today] = LaborSchedule(DateTime.Today);
                // Once the host's frontend service is there (its start's factory has the token).
                Assert.True(System.Threading.SpinWait.SpinUntil(() => ((PosHostDataSet)host.Store.Host).FrontendService() != null, 20000));
                var schedule = register.GetLaborSchedule(DateTime.Today);
                Assert.Equal((DateTime.Today, 9, 2), (schedule.BusinessDate, schedule.Shifts.Single().EmployeeId, schedule.Shifts.Single().JobId));
                Assert.NotNull(((PosHostDataSet)host.Store.Host).LaborScheduleRepository.GetLaborSchedule(DateTime.Today));

                // The customer summary's locations (UIOrderList → LocationConverter).
                var other = Guid.NewGuid();
                host.FrontendService.GroupLocations[settings.LocationId] = "Main Street";
                host.FrontendService.GroupLocations[other] = "Harbor";
                var locations = register.GetGroupLocations();
                Assert.Equal("Harbor", locations.Single(l => l.LocationId == other).Name);
                Assert.Equal(2, locations.Count);
            });
        }

        /// <summary>
        /// The terminal's feature flags service refreshes through its host (179's
        /// InStoreFeatureFlagsService, the start's): a flag changed at the data center reaches it at
        /// its next refresh, and keeps it as it reconnects (its session's flags are the host's latest
        /// answer, not those of the host's start); with the frontend service down the refresh fails
        /// and the flags stay.
        /// </summary>
        [Fact]
        public void AFlagChangedAtTheFrontendServiceReachesTheTerminalAtItsNextRefreshThroughItsHost()
        {
            JObject Held(bool first, bool second) => JObject.FromObject(new[] { new FeatureFlag("Register.First", first), new FeatureFlag("Register.Second", second) }.ToDictionary(f => f.Name));
            AtRegister(Settings(), "http://127.0.0.1:1/", (host, register) =>
            {
                var flags = (InStoreFeatureFlagsService)Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFeatureFlagsService>();
                host.FrontendService.FeatureFlags = Held(true, false);
                flags.UpdateFeatureFlagsImmediately();
                Assert.Equal((true, false), (flags.GetValue("Register.First"), flags.GetValue("Register.Second")));

                host.FrontendService.FeatureFlags = Held(false, true);
                flags.UpdateFeatureFlagsImmediately();
                Assert.Equal((false, true), (flags.GetValue("Register.First"), flags.GetValue("Register.Second")));
                // The terminal reconnects (its connection's OnConnected begins a session).
                register.BeginSession(host.Client.Token, host.Client.TerminalType, 4, false, host.Client.SystemInformation);
                Assert.Equal((false, true), (flags.GetValue("Register.First"), flags.GetValue("Register.Second")));

                host.FrontendService.Dispose();
                flags.UpdateFeatureFlagsImmediately();
                Assert.Equal((false, true), (flags.GetValue("Register.First"), flags.GetValue("Register.Second")));
            }, service => service.FeatureFlags = Held(true, false)); // the flags at the host's start
        }

        /// <summary>
        /// The hosting register started with its frontend service down, in a new process (no group
        /// id fetched yet): once the service is back, a terminal's refresh through the host gives the
        /// location's flags, and a flag changed at the service then reaches it.
        /// </summary>
        [Fact]
        public void AHostStartedWithTheFrontendServiceDownGivesTheFlagsOnceItIsBack()
        {
            JObject Held(bool first) => JObject.FromObject(new[] { new FeatureFlag("Register.First", first) }.ToDictionary(f => f.Name));
            // No group id fetched yet, as in a new process (119's provider keeps it in a static for the process).
            typeof(InStoreFrontendService.TerminalClient.Services.GroupIdProvider).GetField("_groupId", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            AtRegister(Settings(), "http://127.0.0.1:1/", (host, register) =>
            {
                var flags = (InStoreFeatureFlagsService)Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFeatureFlagsService>();
                host.FrontendService.Down = false;
                flags.UpdateFeatureFlagsImmediately();
                Assert.True(flags.GetValue("Register.First"));

                host.FrontendService.FeatureFlags = Held(false);
                flags.UpdateFeatureFlagsImmediately();
                Assert.False(flags.GetValue("Register.First"));
            }, service =>
            {
                service.FeatureFlags = Held(true);
                service.Down = true;
            });
        }

        [Fact]
        public void ATerminalWhoseSignInIsRefusedGetsTheHostsTokenAndKeepsItsConnection()
        {
            AtRegister(Settings(), "http://127.0.0.1:1/", (host, register) =>
            {
                // 179's token provider of a terminal whose access key the frontend service refuses,
                // over the terminal's state, connected to its host.
                var connected = (IClientInterface)new ProxyGenerator().CreateInterfaceProxyWithTarget(typeof(IClientInterface), register, new Connected());
                var options = new HttpInStoreFrontendServiceOptions { BaseUrl = host.FrontendService.Url, LocationId = host.Client.LocationId, TerminalId = 1, Timeout = TimeSpan.FromSeconds(10), Version = "1.0" };
                var tokenFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                using (var provider = new AuthorizationTokenProvider(new AuthorizationTokenRepository(tokenFile), () => new RefusedSignIn(options, AccessKeyLocalStorage.ClientId(host.Client.LocationId, 4)),
                    connected, new SystemClock(), NullLogger<AuthorizationTokenProvider>.Instance))
                {
                    var token = provider.RequestNewToken();

                    Assert.False(string.IsNullOrEmpty(token));
                    using (var web = new WebClient())
                    {
                        // The frontend service takes it (it refuses a request without a token it gave).
                        web.Headers[HttpRequestHeader.Authorization] = "Bearer " + token;
                        Assert.Contains("\"Data\"", web.DownloadString($"{host.FrontendService.Url}v1/locations/{host.Client.LocationId}/Configuration/GroupId"));
                    }

                    Assert.Equal(2, register.GetGroupSettings(0).Version);
                }

                File.Delete(tokenFile);
            });
        }

        /// <summary>
        /// The terminal's sign-in at the frontend service with an access key it does not know.
        /// </summary>
        private sealed class RefusedSignIn : IInStoreFrontendServiceAuthenticatorFactory
        {
            private readonly HttpInStoreFrontendServiceOptions _options;
            private readonly string _clientId;

            public RefusedSignIn(HttpInStoreFrontendServiceOptions options, string clientId)
            {
                _options = options;
                _clientId = clientId;
            }

            public IInStoreFrontendServiceAuthenticator CreateAuthenticator() =>
                new InStoreFrontendServiceAuthenticator(_options, Encoding.UTF8.GetBytes("another-access-key"), new HmacRequestSigner(_clientId, NullLogger<HmacRequestSigner>.Instance));
        }

        /// <summary>
        /// The terminal's state as connected: its connection here is the test's link to the host.
        /// </summary>
        private sealed class Connected : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "get_" + nameof(IClientInterface.IsConnected))
                {
                    invocation.ReturnValue = true;
                    return;
                }

                invocation.Proceed();
            }
        }

        private static JObject LaborSchedule(DateTime businessDate) => JObject.FromObject(new
        {
            BusinessDate = businessDate,
            ModifiedTime = DateTime.UtcNow,
            Schedule = new { BusinessDate = businessDate, Shifts = new[] { new { EmployeeId = 9, JobId = 2, StartTime = businessDate.AddHours(9), EndTime = businessDate.AddHours(17) } } },
        });
    }
}
