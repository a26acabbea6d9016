using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Pos.Common.Data.DataAccess;
using Pos.Common.Data.Models;
using Pos.Loyalty.Core;
using Pos.State;
using Stubs.Relevant;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>
    /// ExternalLoyaltyProviderFactory (149) loads the Relevant plug-in from Loyalty\ beside Enterprise.dll; its provider,
    /// given the location's loyalty integration, asks the loopback service what a scanned code is.
    /// </summary>
    public class ExternalLoyaltyProviderFactoryTests
    {
        [Fact]
        public void The_factory_loads_the_configured_plugin_and_its_provider_takes_a_user_code()
        {
            using (var service = new RelevantLoyaltyService("key-1"))
            {
                service.AddUserCode("U100");
                // The factory builds a Windows path (<folder>\Loyalty\<file>); under Mono that names one file in the parent folder.
                var folder = Path.GetDirectoryName(typeof(LoyaltyConstructorParameters).Assembly.Location);
                if (Path.DirectorySeparatorChar == '/')
                    File.Copy(Path.Combine(folder, "Loyalty", "Pos.Loyalty.relevant.dll"), folder + "\\Loyalty\\Pos.Loyalty.relevant.dll", true);

                var clientInterface = new Pos.Windows.ClientInterface();
                clientInterface.Integrations = new Pos.Integrations
                {
                    [1] = new Pos.Integration { IntegrationType = 3, Configuration = JsonConvert.SerializeObject(new { BaseUrl = service.BaseUrl, ApiKey = "key-1", DiscountId = 5 }) }
                };
                var arguments = new LoyaltyConstructorParameters
                {
                    ClientInterface = clientInterface,
                    LoggerFactory = NullLoggerFactory.Instance,
                    IntegrationSettingsFactory = new IntegrationSettingsFactory(NullLogger.Instance, new NoStore(), new NoFlags())
                };

                // The window-bound start (CreateExternalLoyaltyProvider) needs WPF; the loading step is called as it calls it.
                var create = typeof(LoyaltyConstructorParameters).Assembly.GetType("Pos.Loyalty.Core.ExternalLoyaltyProviderFactory")
                    .GetMethod("CreateLoyaltyProviderDynamically", BindingFlags.NonPublic | BindingFlags.Static);
                var provider = (IExternalLoyaltyProvider)create.Invoke(null, new object[] { "relevant", arguments });
                Assert.Equal("RelevantLoyaltyProvider", provider.GetType().Name);
                Assert.Null(create.Invoke(null, new object[] { "nosuchprovider", arguments }));

                // The service answers "user code", so the provider keeps it on the order before assigning the customer
                // (which needs the register's service; its failure comes back as a LoyaltyException).
                var order = new Order();
                try { provider.ProcessLoyaltyAccountData(order, "U100"); } catch (LoyaltyException) { }
                Assert.Equal("U100", order.GetAdditionalDataValue("RelevantUserCode"));
            }
        }

        private class NoFlags : IFeatureFlagValueService
        {
            public bool GetValue(string featureFlagName) => false;
        }

        /// <summary>The integration settings store, which the location's own integrations do not need.</summary>
        private class NoStore : IRepository<string, InStoreSettings<string>>
        {
            public int Delete(string id) => throw new NotSupportedException();
            public int DeleteAll() => throw new NotSupportedException();
            public IEnumerable<InStoreSettings<string>> GetAll() => throw new NotSupportedException();
            public IEnumerable<InStoreSettings<string>> GetAll(JsonSerializerSettings customSerializationSettings) => throw new NotSupportedException();
            public InStoreSettings<string> GetById(string id) => throw new NotSupportedException();
            public InStoreSettings<string> GetById(string id, JsonSerializerSettings customSerializationSettings) => throw new NotSupportedException();
            public void Insert(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
            public int Update(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
            public void Upsert(string id, InStoreSettings<string> entity) => throw new NotSupportedException();
        }
    }
}
