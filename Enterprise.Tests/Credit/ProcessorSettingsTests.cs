using System;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.ExternalProcessor;
using Stubs.CardHosts;
using Syrator.Credit;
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

                Assert.True(processor.PreAuth(MerchantAccountType.Unknown, properties, DateTime.Today, "1001", 12.50m, 12.50m, new Card(), "123", null, info, out var approved));
                Assert.Equal(12.50m, approved);
                Assert.Single(host.Ledger.Authorizations);
            }
        }
    }
}
