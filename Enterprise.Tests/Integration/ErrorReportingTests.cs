/*
 * Tests the error-reporting pipeline that the register and the maintenance service each register.
 * A critical error is stored in SQLite through IErrorReportingService. IErrorReportingMonitor
 * polls the store on its own thread, hands the stored errors to an IRemoteErrorReportingClient,
 * and removes them once the client reports success. The main test sends errors through both hosts'
 * real clients to an InStoreFrontendServiceStandIn, one host after the other over the same
 * database file. The other tests use small clients that refuse or take errors, to show what stays
 * stored, that a failed scan does not stop the monitor, and that a missing connection string
 * fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.Services;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Enterprise.Tests.Maintenance;
using Stubs.InStoreFrontendService;
using Syrator.Extensions.DependencyInjection;
using Syrator.InStore.Logging.ErrorReporting;
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Syrator.Maintenance.WindowsService;
using Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.Models;
using Syrator.Maintenance.WindowsService.SecurityToken;
using Xunit;

namespace Enterprise.Tests.Integration
{
    /// <summary>Critical errors stored in SQLite and reported by the monitor, as the hosts (the register, the maintenance service) register it.</summary>
    public class ErrorReportingTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, holding the database and, for the maintenance
        /// service, the access key file.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "errors-" + Guid.NewGuid().ToString("N"))).FullName;

        private string _database => Path.Combine(_folder, "errors.db");

        public void Dispose()
        {
            // Runs finalizers so SQLite connections let go of their files before the folder is
            // deleted recursively.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Reports failure for every batch, so the monitor never removes what it sent.
        /// </summary>
        private sealed class RefusingClient : IRemoteErrorReportingClient
        {
            public bool ReportCriticalErrors(List<string> errors) => false;
        }

        private sealed class TakingClient : IRemoteErrorReportingClient
        {
            public readonly List<string> Errors = new List<string>();
            /// <summary>
            /// The monitor calls this from its own thread while the test reads the list, so adding
            /// is done under the list's lock.
            /// </summary>
            public bool ReportCriticalErrors(List<string> errors) { lock (Errors) Errors.AddRange(errors); return true; }
        }

        private Microsoft.Extensions.DependencyInjection.ServiceProvider Services(IRemoteErrorReportingClient client, bool migrate = true)
        {
            // Polling and retry intervals of one second keep the monitor's cycles short enough for
            // the tests' waits.
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["ErrorReporting:SqliteConnectionString"] = "Data Source=" + _database,
                ["ErrorReporting:TaskMonitoringIntervalSeconds"] = "1",
                ["ErrorReporting:InitialRetryDelaySeconds"] = "1",
            }).Build();
            var services = new ServiceCollection()
                .AddSingleton<IConfiguration>(configuration)
                .AddLogging()
                .AddSingleton<IRemoteErrorReportingClient>(client)
                .AddInStoreErrorReporting()
                .BuildServiceProvider();
            // Passing false for migrate leaves the error table uncreated, which the failing-scan
            // test needs.
            if (migrate) services.GetRequiredService<ISchemaMigrator>().EnsureSchemaIsCurrentAsync().GetAwaiter().GetResult();
            return services;
        }

        // Records the error through the host's error reporting, runs its monitor and checks that the
        // frontend service took the error and that it is no longer stored.
        private static void RecordAndReport(IServiceProvider services, InStoreFrontendServiceStandIn frontend, string error)
        {
            services.GetRequiredService<IErrorReportingService>().ReportCriticalErrorAsync(error).GetAwaiter().GetResult();
            var repository = services.GetRequiredService<ICriticalErrorRepository>();
            // The error must be the only stored row, so nothing is left over from earlier
            // reporting.
            Assert.Equal(error, Assert.Single(repository.GetLimitedAsync(10).Result).Error);

            var monitor = services.GetRequiredService<IErrorReportingMonitor>();
            monitor.Start();
            // Waits up to 10 seconds for the frontend service to receive the error, then up to 5
            // more for the store to empty, before stopping the monitor.
            for (var i = 0; i < 100 && !frontend.CriticalErrors.Contains(error); i++) Thread.Sleep(100);
            for (var i = 0; i < 50 && repository.GetLimitedAsync(10).Result.Count > 0; i++) Thread.Sleep(100);
            monitor.Stop();

            Assert.Contains(error, frontend.CriticalErrors);
            Assert.Empty(repository.GetLimitedAsync(10).Result);
        }

        [Fact]
        public void ARecordedErrorIsUploadedToTheFrontendServiceAndThenRemoved()
        {
            var locationId = Guid.NewGuid();
            // The same key is given to the frontend service and used to sign the login, so the
            // service accepts the token.
            var key = Encoding.UTF8.GetBytes("terminal-3-access-key");
            var clientId = AccessKeyLocalStorage.ClientId(locationId, 3);
            using (var frontend = new InStoreFrontendServiceStandIn(locationId, Guid.NewGuid(), clientId, key))
            {
                var options = new HttpInStoreFrontendServiceOptions { BaseUrl = frontend.Url, LocationId = locationId, TerminalId = 3, Timeout = TimeSpan.FromSeconds(30), Version = "1.0" };
                // Authenticate signs the login with the key through HmacRequestSigner and returns
                // the token the options then carry.
                options.AuthorizationToken = new InStoreFrontendServiceAuthenticator(options, key, new HmacRequestSigner(clientId, NullLogger<HmacRequestSigner>.Instance)).Authenticate();
                // The register's client (RegisterStart) over the terminal's frontend service (119); the
                // maintenance service's client has the same name, so the register's is taken from its assembly.
                var terminal = new TerminalHttpInStoreFrontendService(options, NullLoggerFactory.Instance);
                // The type is looked up by full name in the register's assembly, because the
                // maintenance service's assembly has a type of the same name.
                var registers = typeof(Pos.Windows.PosWindowsClient).Assembly.GetType("Pos.Windows.Logging.RemoteErrorReportingClient");
                // The client is built from a function returning the terminal client and from a
                // NullLogger typed for the client itself, made by closing NullLogger<> over that
                // type.
                var client = (IRemoteErrorReportingClient)Activator.CreateInstance(registers, new Func<ITerminalInStoreFrontendService>(() => terminal),
                    Activator.CreateInstance(typeof(NullLogger<>).MakeGenericType(registers)));
                // This block empties the shared database, so the maintenance service's block
                // starts with no stored rows.
                using (var services = Services(client))
                    RecordAndReport(services, frontend, "drawer jammed");

                // The maintenance service's errors, stored and reported as it registers them (141
                // AddBmsLogging, AddPersistence), through its client (141), which carries the token it
                // takes with the terminal's access key in the install folder (Bootstrapper).
                var appConfig = new TestAppConfig
                {
                    DefaultInstallDirectory = _folder,
                    TerminalInformation = new TerminalInformation(3, 3, "Register", locationId, "1.0", Path.GetTempPath(), "Front", false),
                    ServiceDetails = new ServiceDetails(new Uri("http://127.0.0.1:1/"), new Uri(frontend.Url)),
                    SqliteConnectionString = "Data Source=" + _database,
                };
                // The same lookup, this time in the maintenance service's assembly.
                var maintenances = typeof(InStoreFrontEndServiceClientProvider).Assembly.GetType("Pos.Windows.Logging.RemoteErrorReportingClient");
                // Built on a TestAppConfig whose install directory is the test folder and whose
                // connection string is the register's database file; the options are created
                // directly, and the client is registered by type so the container builds it with
                // its dependencies.
                using (var services = new ServiceCollection()
                    .AddSingleton<IAppConfig>(appConfig)
                    .AddSingleton(Options.Create(new ErrorReportingOptions { SqliteConnectionString = appConfig.SqliteConnectionString, TaskMonitoringIntervalSeconds = 1, InitialRetryDelaySeconds = 1 }))
                    .AddSingleton(typeof(IRemoteErrorReportingClient), maintenances)
                    .AddLogging()
                    .AddBmsErrorReporting()
                    .AddPersistence()
                    .AddScoped<IAccessKeyLocalStorageProvider, AccessKeyLocalStorageProvider>()
                    .AddScoped<IHmacRequestSignerProvider, HmacRequestSignerProvider>()
                    .AddScoped<IInStoreFrontEndServiceClientProvider, InStoreFrontEndServiceClientProvider>()
                    .AddScoped<ISecurityTokenProviderProvider, SecurityTokenProviderProvider>()
                    .BuildServiceProvider())
                {
                    // The access key is saved into the install folder before anything is reported,
                    // since the maintenance client's token is taken with it.
                    new AccessKeyLocalStorage(locationId, 3, _folder, NullLogger<AccessKeyLocalStorage>.Instance).SaveAccessKey(key);
                    // The maintenance service has its own schema migrator type, run here before
                    // reporting.
                    services.GetRequiredService<Syrator.Maintenance.WindowsService.Persistence.ISchemaMigrator>().EnsureSchemaIsCurrentAsync().GetAwaiter().GetResult();
                    RecordAndReport(services, frontend, "upgrade download failed");
                }

                // Both errors reached the frontend service, in the order the hosts reported them,
                // and nothing else did.
                Assert.Equal(new[] { "drawer jammed", "upgrade download failed" }, frontend.CriticalErrors.ToArray());
            }
        }

        [Fact]
        public void AnErrorTheRemoteSideRefusesStaysStored()
        {
            using (var services = Services(new RefusingClient()))
            {
                services.GetRequiredService<IErrorReportingService>().ReportCriticalErrorAsync("printer offline").GetAwaiter().GetResult();
                var monitor = services.GetRequiredService<IErrorReportingMonitor>();
                monitor.Start();
                // Two and a half seconds allow about two polls at the one-second interval, each of
                // them refused.
                Thread.Sleep(2500);
                monitor.Stop();

                Assert.Equal("printer offline", Assert.Single(services.GetRequiredService<ICriticalErrorRepository>().GetLimitedAsync(10).Result).Error);
            }
        }

        // The first scan runs before the table is made and fails; the monitor keeps polling and
        // reports the error recorded once the table exists.
        [Fact]
        public void AMonitorWhoseScanFailedKeepsScanning()
        {
            var client = new TakingClient();
            using (var services = Services(client, migrate: false))
            {
                var monitor = services.GetRequiredService<IErrorReportingMonitor>();
                monitor.Start();
                // The monitor gets a second to run its first scan against the missing table.
                Thread.Sleep(1000);
                services.GetRequiredService<ISchemaMigrator>().EnsureSchemaIsCurrentAsync().GetAwaiter().GetResult();
                services.GetRequiredService<IErrorReportingService>().ReportCriticalErrorAsync("printer offline").GetAwaiter().GetResult();
                // Waits up to 5 seconds for a later scan to pick up the error.
                for (var i = 0; i < 50 && !client.Errors.Contains("printer offline"); i++) Thread.Sleep(100);
                monitor.Stop();

                Assert.Contains("printer offline", client.Errors);
            }
        }

        [Fact]
        public void WithoutAConnectionStringTheOptionsAreRefused()
        {
            // An empty configuration, so the ErrorReporting section has no connection string.
            using (var services = new ServiceCollection()
                .AddSingleton<IConfiguration>(new ConfigurationBuilder().Build())
                .AddLogging()
                .AddInStoreErrorReporting()
                .BuildServiceProvider())
            {
                // The failure shows when the repository is used, and any exception type is
                // accepted.
                Assert.ThrowsAny<Exception>(() => services.GetRequiredService<ICriticalErrorRepository>().CreateAsync("x").GetAwaiter().GetResult());
            }
        }
    }
}
