/*
 * Checks how the register's LocationSettingsService chooses between settings kept in a local
 * key-value SQLite store and those served by an in-process frontend service. The stored copy
 * stands while the remote version is not newer; once it is newer, the remote settings are returned
 * and saving them replaces the stored copy. The second test swaps the global Syrator locator for a
 * fresh one, restoring it in finally. In that locator it shows that RegisterStart.StartHosting
 * hosts nothing and leaves the client non-master when no settings can be found or the Hosting
 * section is missing.
 */
using System;
using System.Text;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.Services;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Common.Data.DataAccess;
using Pos.Register;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.DataAccess.Repositories;
using Pos.Register.Data.Models;
using Pos.Register.Data.Schema;
using Pos.Register.Service;
using Syrator.Foundation.Hosting;
using Stubs.InStoreFrontendService;
using Xunit;
using LocationSettings = Pos.Settings.LocationSettings;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The hosting register's location settings (186's LocationSettingsService): those kept in its
    /// PosRegister.db, replaced by the in-store frontend service's (the stand-in) when newer.
    /// </summary>
    [Collection("Run apart")] // the start's locator
    public class LocationSettingsServiceTests
    {
        /// <summary>
        /// Each call gets its own database named with a fresh Guid in "N" form, so stores never
        /// share data between calls or tests; Initialize must run before a repository uses it.
        /// </summary>
        private static RegisterKeyValueSchemaManager CreateStore()
        {
            var schema = new RegisterKeyValueSchemaManager(NullLogger<IKeyValueSchemaManager>.Instance, "settings" + Guid.NewGuid().ToString("N"));
            schema.Initialize();
            return schema;
        }

        [Fact]
        public void TheStoredSettingsStandUntilTheFrontendServiceHasNewerOnesWhichAreThenStored()
        {
            var locationId = Guid.NewGuid();
            // The same key is given to the frontend and to the authenticator below, so the request
            // signatures it checks match.
            var accessKey = Encoding.UTF8.GetBytes("terminal-1-access-key");
            var repository = new LocationSettingsRepository(new KeyValueRepository<string, LocationSettingsModel, IRegisterKeyValueSchemaManager>(
                CreateStore(), NullLogger<IRepository<string, LocationSettingsModel>>.Instance));
            var storedId = Guid.NewGuid();
            // The stored settings get their own Id, different from locationId, so each result
            // shows which source it came from; version 4 is the baseline.
            repository.UpsertSettings(new LocationSettings { FormatVersion = LocationSettings.CurrentFormatVersion, Id = storedId, LocationSystemName = "Main", Version = 4 });
            using (var frontend = new InStoreFrontendServiceStandIn(locationId, Guid.NewGuid(), "terminal-1", accessKey))
            {
                frontend.LocationSettingsXml = Syrator.Foundation.XmlSerializer.WriteObject("LocationSettings", new LocationSettings { FormatVersion = LocationSettings.CurrentFormatVersion });
                // Equal to the stored version, so the stored settings should still win.
                frontend.LocationSettingsVersion = 4;
                var options = new HttpInStoreFrontendServiceOptions { BaseUrl = frontend.Url, LocationId = locationId, TerminalId = 1, Timeout = TimeSpan.FromSeconds(10), Version = "1.0" };
                // The token is obtained once, up front, by an HMAC-signed authentication as
                // terminal-1, and every remote call reuses it.
                options.AuthorizationToken = new InStoreFrontendServiceAuthenticator(options, accessKey, new HmacRequestSigner("terminal-1", NullLogger<HmacRequestSigner>.Instance)).Authenticate();
                // The register's location (Register.cfg), which the frontend service's settings do not carry.
                var remote = new LocationSettingsRemoteRepository(() => new TerminalHttpInStoreFrontendService(options, NullLoggerFactory.Instance), locationId,
                    NullLogger<LocationSettingsRemoteRepository>.Instance);
                var service = new LocationSettingsService(repository, remote, NullLogger<LocationSettingsService>.Instance);
                var initialized = 0;
                // Counts raises of LocationSettingsInitialized; the assertion below expects
                // exactly two across all the calls before it.
                service.LocationSettingsInitialized += (sender, e) => initialized++;

                Assert.Equal((storedId, 4), (service.LoadFromLocalStore().Id, service.LoadFromLocalStore().Version));
                // The remote version 4 is not newer than the stored 4, so the stored Id comes
                // back.
                Assert.Equal(storedId, service.LoadWithChanges().Id);

                // Now newer than the stored 4, so the next LoadWithChanges takes the remote
                // settings.
                frontend.LocationSettingsVersion = 5;
                var newer = service.LoadWithChanges();
                service.SaveSettingsWithChanges();

                // The served XML carries no Id or location, yet both equal locationId, so they
                // come from the location given to the remote repository.
                Assert.Equal((locationId, 5, locationId), (newer.Id, newer.Version, newer.LocationId));
                // After the save, the local store holds version 5 under the location's Id,
                // replacing the copy stored with storedId.
                Assert.Equal((locationId, 5), (service.LoadFromLocalStore().Id, service.LoadFromLocalStore().Version));
                Assert.Equal(2, initialized);

                // A register that keeps none stores the frontend service's at its location, for its next start.
                var first = new LocationSettingsService(new LocationSettingsRepository(new KeyValueRepository<string, LocationSettingsModel, IRegisterKeyValueSchemaManager>(
                    CreateStore(), NullLogger<IRepository<string, LocationSettingsModel>>.Instance)), remote, NullLogger<LocationSettingsService>.Instance);
                // With an empty local store, Initialize succeeds only by fetching and storing the
                // remote settings.
                Assert.True(first.Initialize());
                Assert.Equal(locationId, first.LoadFromLocalStore().LocationId);
            }
        }

        [Fact]
        public void WithNoSettingsAndNoFrontendServiceOrWithoutAHostingSectionTheRegisterHostsNothingAndIsNoMaster()
        {
            var locator = Syrator.Services.ServiceProvider.Instance;
            // StartHosting registers its services in this global locator, so a fresh one keeps
            // those registrations from leaking into other tests.
            Syrator.Services.ServiceProvider.Instance = new Syrator.Services.ServiceProvider();
            try
            {
                // None kept, and no frontend service set up (no token): it cannot be reached.
                var services = new ServiceCollection().AddLogging().AddSingleton<IRegisterKeyValueSchemaManager>(CreateStore()).BuildServiceProvider();
                // Settings are put on the client through the base Component's Settings property by
                // reflection. The frontend URL is set but no token is given, so the frontend
                // service cannot be reached.
                var client = RegisterStart.CreateClient(null, NullLoggerFactory.Instance);
                var cfg = new RegisterClientSettings { Hosting = new HostSettings(), InStoreFrontendServiceSettings = new InStoreFrontendServiceSettings { Url = "http://localhost/" } };
                typeof(Syrator.Foundation.Component).GetProperty("Settings").SetValue(client, cfg);

                // Returns null because there are neither stored nor remote settings to host with.
                Assert.Null(RegisterStart.StartHosting(services, client));
                Assert.False(client.IsMaster);
                // The service is registered in the locator even though hosting did not start.
                var service = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILocationSettingsService>();
                Assert.Null(service.LoadWithChanges());
                Assert.False(service.Initialize());
                Assert.False(service.Synchronize().WasSuccessful);

                // Without a Hosting section the outcome is the same: nothing hosted and no master.
                cfg.Hosting = null;
                Assert.Null(RegisterStart.StartHosting(services, client));
                Assert.False(client.IsMaster);
            }
            finally
            {
                Syrator.Services.ServiceProvider.Instance = locator;
            }
        }
    }
}
