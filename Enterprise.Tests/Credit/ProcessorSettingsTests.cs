using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Payment.ExternalProcessor;
using Pos.Common.Data.DataAccess;
using Pos.Common.Data.Models;
using Stubs.CardHosts;
using Syrator.Credit;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Integration.Settings;
using Xunit;
using static Enterprise.Tests.Credit.ProcessorTestSupport;

namespace Enterprise.Tests.Credit
{
    public class ProcessorSettingsTests
    {
        private const string Key = "0123456789ABCDEF0123456789ABCDEF";

        [Fact]
        public void The_location_processor_settings_reach_the_host_the_global_settings_name()
        {
            using (var host = new TsysHost("88000001", Key))
            {
                var settings = new Pos.Settings.LocationSettings();
                settings.Options.Payment.CreditCard.ProcessorType = Pos.ProcessorType.Tsys;
                settings.Options.Payment.CreditCard.ProcessorOptions = new Pos.TsysOptions { DeviceId = "88000001", ECommerceDeviceId = "88000002", TransactionKey = Key };
                var global = new Pos.Global.Settings.ProcessorSettings { Tsys = new Pos.Global.Settings.TsysSettings { Url = host.Url } };
                var integrationSettings = new IntegrationSettingsFactory(NullLogger.Instance, new NoStore(), new NoFlags());

                var properties = new CreditHelper().GetProcessorConnectionProperties(settings, integrationSettings, new Pos.Groups.GroupProcessorSettings(), global);
                var processor = LoadCredit(integrationSettings.GetCreditProviderName(settings));
                var info = new CreditCardTransactionInfo { TerminalTransactionNumber = 1, CardType = CardType.Visa };

                Assert.True(processor.PreAuth(MerchantAccountType.Primary, properties, DateTime.Today, "1001", 12.50m, 12.50m, new Card(), "123", null, info, out var approved));
                Assert.Equal(12.50m, approved);
                Assert.Single(host.Ledger.Authorizations);
            }
        }

        /// <summary>Feature flags all off: the settings come from the location's own options.</summary>
        private class NoFlags : IFeatureFlagValueService
        {
            public bool GetValue(string featureFlagName) => false;
        }

        /// <summary>The integration settings store, which the location's own options do not need.</summary>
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
