using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.InStoreClientService.Data;
using Pos.Register;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Register.Data.Schema;
using Pos.State.Processing;
using Pos.Windows;
using Pos.Windows.Service;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// The register's start (186_PosRegister/Start) as far as it runs without WPF: the register's
    /// client, running the terminal's state over its client interface. Its initialization cannot
    /// run under Mono: the register's connection (179's PosWindowsClientConnection) reaches the WPF
    /// app (PosApp) as it is created; nor can the start's services: the in-store API's MediatR
    /// scan of Enterprise meets its WPF types. The in-store frontend services the start registers
    /// before the client initializes run here.
    /// </summary>
    [Collection("Run apart")] // the static service host and the running register client
    public class RegisterStartTests
    {
        [Fact]
        public void TheStartRunsTheRegistersStateOverItsClientInterface()
        {
            var client = RegisterStart.CreateClient(null, NullLoggerFactory.Instance);

            Assert.Same(client, PosWindowsClient.Instance);
            // The state runs over the client interface the services read (whose PrintHost prints the chits).
            var processor = Syrator.Services.ServiceProvider.Instance.ResolveInstance<StateProcessor>();
            Assert.Same(PosWindowsClient.ClientInterface, typeof(StateProcessor).GetProperty("State", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(processor));
        }

        [Fact]
        public void TheStartsFeatureFlagsAreTheStoredOnesThatTheServicesRead()
        {
            // The access key needs the terminal's location, which the shipped Register.cfg leaves empty.
            var cfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Register.cfg");
            var shipped = File.ReadAllText(cfg);
            File.WriteAllText(cfg, shipped.Replace(Guid.Empty.ToString(), Guid.NewGuid().ToString()));
            // The start's registrations stay in a locator of their own.
            var locator = Syrator.Services.ServiceProvider.Instance;
            Syrator.Services.ServiceProvider.Instance = new Syrator.Services.ServiceProvider();
            try
            {
                var schema = new RegisterKeyValueSchemaManager(NullLogger<IKeyValueSchemaManager>.Instance, "start" + Guid.NewGuid().ToString("N"));
                schema.Initialize();
                new FeatureFlagRepository(new KeyValueRepository<string, FeatureFlagModel, IRegisterKeyValueSchemaManager>(schema, NullLogger<Pos.Common.Data.DataAccess.IRepository<string, FeatureFlagModel>>.Instance))
                    .AddFeatureFlags(new List<FeatureFlag> { new FeatureFlag("Register.SomeFeature", true) });
                var services = new ServiceCollection().AddLogging().AddSingleton<IRegisterKeyValueSchemaManager>(schema).BuildServiceProvider();
                RegisterStart.CreateClient(null, NullLoggerFactory.Instance);

                var featureFlags = RegisterStart.RegisterInStoreFrontendServices(services, PosWindowsClient.ClientInterface);

                Assert.Same(featureFlags, Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFeatureFlagsService>());
                var flags = Syrator.Services.ServiceProvider.Instance.GetService<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>();
                Assert.True(flags.GetValue("register.somefeature"));
                Assert.False(flags.GetValue("Register.OtherFeature"));
                // No frontend service until the session gives its address.
                Assert.Null(Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFrontendServiceFactory>().CreateService());
            }
            finally
            {
                Syrator.Services.ServiceProvider.Instance = locator;
                File.WriteAllText(cfg, shipped);
            }
        }
    }
}
