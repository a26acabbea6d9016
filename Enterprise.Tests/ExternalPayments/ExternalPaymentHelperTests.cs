using System;
using Castle.DynamicProxy;
using Enterprise.Tests.Maintenance;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Common.Data.DataAccess;
using Pos.Common.Data.Models;
using Pos.ExternalPayments;
using Pos.Global.Settings;
using Pos.Library.ExternalPayments;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Integration.Settings;
using Xunit;

namespace Enterprise.Tests.ExternalPayments
{
    /// <summary>How ExternalPaymentHelper picks the processor plug-in from the payment options.</summary>
    public class ExternalPaymentHelperTests
    {
        private class Answer : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = null;
        }

        private static IExternalPaymentProvider GetProcessor(ExternalProcessorType processor) => ExternalPaymentHelper.GetProcessor(
            new ExternalPaymentOptions { Processor = processor }, new ExternalProcessorSettings(), NullLoggerFactory.Instance, () => null, () => null);

        [Fact]
        public void ProcessorChoiceRules()
        {
            Assert.Throws<ExternalPaymentProcessorNotConfiguredException>(() => GetProcessor(ExternalProcessorType.None));
            // A processor that has no plug-in of this version.
            Assert.Throws<NotSupportedException>(() => GetProcessor(ExternalProcessorType.PayPal));
            // A plug-in that cannot be created (LevelUp refuses missing location settings) gives no processor.
            Assert.Null(GetProcessor(ExternalProcessorType.LevelUp));
            Assert.Throws<ExternalPaymentProcessorNotConfiguredException>(() => ExternalPaymentHelper.GetProcessor("", null, null, NullLoggerFactory.Instance, null));
        }

        /// <summary>
        /// 128's ExternalPaymentService.Initialize asks the integration settings for the processor's name and
        /// loads the plug-in by that name; the location's own processor, named in any case, is loaded on the
        /// location's path (under its enum name, with the location's options and settings). Neither the service
        /// nor the LevelUp plug-in's provider can be created under Mono (WPF message boxes); the log shows the
        /// load, and LevelUpExternalPaymentTests the payment of the plug-in's core.
        /// </summary>
        [Fact]
        public void TheLocationsProcessorNamedByTheIntegrationSettingsIsLoadedOnTheLocationsPath()
        {
            var location = new Pos.Settings.LocationSettings();
            location.Options.Payment.ExternalPayment.Processor = ExternalProcessorType.LevelUp;
            location.Options.Payment.ExternalPayment.ProcessorOptions = new LevelUpExternalOptions { DiscountId = 5, LocationId = 77, MerchantToken = "merchant-1" };
            var proxies = new ProxyGenerator();
            var name = new IntegrationSettingsFactory(NullLogger.Instance, proxies.CreateInterfaceProxyWithoutTarget<IRepository<string, InStoreSettings<string>>>(new Answer()),
                proxies.CreateInterfaceProxyWithoutTarget<IFeatureFlagValueService>(new Answer())).GetExternalPaymentProviderName(location);
            var log = new CapturingLoggerProvider();

            Assert.Equal("LevelUp", name);
            ExternalPaymentHelper.GetProcessor(name.ToLowerInvariant(), location, new ExternalProcessorSettings(), new LoggerFactory(new[] { log }), null);

            Assert.Contains("Loading ExternalPaymentProvider Pos.ExternalPayments.LevelUp.LevelUpExternalPaymentProvider", log.Messages);
            // Loaded by the name as given, it would get no options, which the plug-in refuses.
            Assert.DoesNotContain(log.Messages, i => i.StartsWith("Error creating instance of levelup"));
        }
    }
}
