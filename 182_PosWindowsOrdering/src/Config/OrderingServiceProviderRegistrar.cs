/*
 * Fills the shared Syrator service container with the ordering application's dependencies and
 * services during the base registrar's startup. The constructor only stores the payment helper.
 * RegisterApplicationDependencies registers that helper, an integration settings factory, and an
 * external kitchen manager that reads the factory back from the container.
 * RegisterApplicationServices runs the base registrations first. It then builds the printing,
 * payment, loyalty, comp card and ordering helper services by hand in dependency order, registers
 * each, and passes the same local instances into the services that need them. Every registration
 * here uses IgnoreIfExists except the inactivity service, which overwrites.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Service;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Payment;
using Payment.Common;
using Payment.Common.Interfaces;
using Payment.Common.Services.ContactlessPayment;
using Payment.ExternalProcessor;
using Pos.CompCard.Core;
using Pos.Loyalty.Core;
using Pos.Windows.Config;
using Pos.Windows.Common;
using Pos.Windows.Connectivity;
using Pos.Windows.Eventing;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.Printing;
using Pos.Windows.Ordering.Service;
using Pos.Windows.Service;
using System;
using Syrator.Integration.OrderEvents;
using Syrator.Integration.OrderEvents.Interfaces;
using Syrator.Integration.Queue;
using Pos.InStoreClientService.Hosting;
using Pos.State.Processing;
using Pos.Windows.Interfaces.SurveyCode;
using Pos.Common.Data.DataAccess;
using Pos.Common.Data.Models;
using Syrator.FeatureFlags.Abstractions;

namespace Pos.Windows.Ordering.Config
{
    /// <summary>
    /// Class OrderingServiceProviderRegistrar.
    /// </summary>
    /// <seealso cref="Pos.Windows.Config.WindowsServiceProviderRegistrar" />
    public class OrderingServiceProviderRegistrar : WindowsServiceProviderRegistrar
    {
        #region Private fields

        /// <summary>
        /// The payment helper
        /// </summary>
        private readonly IPaymentHelper _paymentHelper;
        private readonly Syrator.Integration.Settings.IIntegrationSettingsFactory _integrationSettingsFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderingServiceProviderRegistrar"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="clientInterface">The client interface.</param>
        /// <param name="applicationUtility">The application utility.</param>
        /// <param name="primaryEventProcessor">The queued event processor.</param>
        /// <param name="connectivityModel">The connectivity model.</param>
        /// <param name="paymentHelper">The payment helper.</param>
        /// <param name="stateProcessor">The state processor.</param>
        /// <param name="loggerFactory">The logger factory.</param>
        /// <param name="configurationRepository">The configuration repository.</param>
        /// <param name="upgradeService">Upgrade service</param>
        public OrderingServiceProviderRegistrar(
            PosWindowsClient client, 
            ClientInterface clientInterface, 
            IApplicationUtility applicationUtility,
            IBoundEventProcessor primaryEventProcessor,
            IBaseConnectivityModel connectivityModel,
            IPaymentHelper paymentHelper,
            StateProcessor stateProcessor, 
            ILoggerFactory loggerFactory,
            IWindowsServiceConfigurationRepository configurationRepository,
            IUpgradeService upgradeService) : base(client, clientInterface,  primaryEventProcessor, connectivityModel, stateProcessor, loggerFactory, configurationRepository, upgradeService, applicationUtility)
        {
            // The helper is kept only until RegisterApplicationDependencies puts it into the
            // container; nothing else in this class reads it.
            _paymentHelper = paymentHelper;
        }

        #endregion
        #region Override methods

        /// <summary>
        /// Registers the application dependencies.
        /// </summary>
        protected override void RegisterApplicationDependencies()
        {
            // With IgnoreIfExists, an IPaymentHelper registered earlier is kept and this one is ignored.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IPaymentHelper>(_paymentHelper, AlreadyRegisteredBehaviors.IgnoreIfExists);

            // The location's integration settings (057), over the settings store the start adds to
            // PosApp's provider, which the payment services below and the main view read; and the
            // external kitchen (027) the main view sends its orders to.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<Syrator.Integration.Settings.IIntegrationSettingsFactory>(new Syrator.Integration.Settings.IntegrationSettingsFactory(
                LoggerFactory.CreateLogger<Syrator.Integration.Settings.IntegrationSettingsFactory>(),
                (IRepository<string, InStoreSettings<string>>)PosApp.ServiceProvider.GetService(typeof(IRepository<string, InStoreSettings<string>>)),
                Syrator.Services.ServiceProvider.Instance.ResolveInstance<IFeatureFlagValueService>()), AlreadyRegisteredBehaviors.IgnoreIfExists);
            // The kitchen manager gets the factory resolved back from the container, not the one
            // constructed just above, so if IgnoreIfExists kept an earlier factory, that earlier
            // one is what the manager reads.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IExternalKitchenManager>(new Syrator.Hardware.Kitchen.External.ExternalKitchenManager(
                Syrator.Services.ServiceProvider.Instance.ResolveInstance<Syrator.Integration.Settings.IIntegrationSettingsFactory>()), AlreadyRegisteredBehaviors.IgnoreIfExists);
        }

        /// <summary>
        /// Registers the application services.
        /// </summary>
        protected override void RegisterApplicationServices()
        {
            // Base registrations run first, so the IgnoreIfExists registrations below keep any instance the
            // base already registered.
            base.RegisterApplicationServices();

            // OverwriteIfExists, unlike the IgnoreIfExists calls, overrides any inactivity service the base may have
            // registered.
            Syrator.Services.ServiceProvider.Instance.RegisterService<IInactivityService>(new InactivityService(), AlreadyRegisteredBehaviors.OverwriteIfExists);

            // Unlike RegisterApplicationDependencies, which uses the inherited LoggerFactory
            // property, this method takes its logger factory from the container, and every service
            // built below shares this one.
            ILoggerFactory loggerFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>();

            // ISurveyCodeService comes from PosApp's provider, not Syrator.Services.ServiceProvider.Instance, so it
            // must be registered there before this point.
            ISurveyCodeService surveyCodeService = (ISurveyCodeService)PosApp.ServiceProvider.GetService(typeof(ISurveyCodeService));
            var printing = new OrderingPrintService(ClientInterface, loggerFactory.CreateLogger<OrderingPrintService>(), surveyCodeService);
            // The print service is only registered here; none of the services built below receives
            // it.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IOrderingPrintService>(printing, AlreadyRegisteredBehaviors.IgnoreIfExists);

            // The external payment service is kept in a local so the same instance can go into
            // PaymentService further down.
            var externalPaymentService = new ExternalPaymentService(loggerFactory);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IExternalPaymentService>(externalPaymentService, AlreadyRegisteredBehaviors.IgnoreIfExists);

            // Gift card and credit card services both resolve the integration settings factory
            // from the container, so it must already be registered, as
            // RegisterApplicationDependencies does, before this method builds them. This gift card
            // instance is reused by the loyalty, redirector and payment services below.
            var giftCardService = new GiftCardService(
                loggerFactory,
                PaymentPrintHelper.Instance,
                Syrator.Services.ServiceProvider.Instance.ResolveInstance<Syrator.Integration.Settings.IIntegrationSettingsFactory>());
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IGiftCardService>(giftCardService, AlreadyRegisteredBehaviors.IgnoreIfExists);

            // The tokenization service is not registered; its only use is inside the credit card
            // service.
            var tokenizationService = new TokenizationService(loggerFactory.CreateLogger<TokenizationService>());

            // The credit card service is built once and shared with the redirector and
            // PaymentService, so all three work on the same instance.
            var creditCardService = new CreditCardService(
                loggerFactory,
                OrderingFunctionHelperProxy.Instance,
                OrderingValidationHelper.Instance,
                PrinterHelper.Instance,
                PaymentPrintHelper.Instance,
                tokenizationService,
                Syrator.Services.ServiceProvider.Instance.ResolveInstance<Syrator.Integration.Settings.IIntegrationSettingsFactory>());
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<ICreditCardService>(creditCardService, AlreadyRegisteredBehaviors.IgnoreIfExists);

            // The device service is also handed to the loyalty service and the redirector; the
            // listener service goes only to the redirector.
            var paymentDeviceService = new PaymentDeviceService(loggerFactory);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IPaymentDeviceService>(paymentDeviceService, AlreadyRegisteredBehaviors.IgnoreIfExists);
            var paymentDeviceListenerService = new PaymentDeviceListenerService(loggerFactory);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IPaymentDeviceListenerService>(paymentDeviceListenerService, AlreadyRegisteredBehaviors.IgnoreIfExists);
            // Loyalty depends on the gift card and device services built above, so those must be
            // constructed first.
            var loyaltyService = new LoyaltyService(loggerFactory, giftCardService, OrderingFunctionHelperProxy.Instance, OrderingValidationHelper.Instance, paymentDeviceService);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<ILoyaltyService>(loyaltyService, AlreadyRegisteredBehaviors.IgnoreIfExists);
            // The UI helper wraps this loyalty instance directly, even if IgnoreIfExists left a
            // different ILoyaltyService in the container.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IIntegrationsUIHelper>(new IntegrationsUIHelper(loyaltyService), AlreadyRegisteredBehaviors.IgnoreIfExists);
            // The redirector receives the concrete instances built above, so if IgnoreIfExists kept other
            // registered instances, it does not use those.
            IPaymentServiceRedirector redirectorService =
                new PaymentServiceRedirector(
                    OrderingFunctionHelperProxy.Instance,
                    OrderingValidationHelper.Instance,
                    PaymentPrintHelper.Instance,
                    giftCardService,
                    creditCardService,
                    paymentDeviceService,
                    paymentDeviceListenerService,
                    loggerFactory
                );
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IPaymentServiceRedirector>(
                redirectorService,
                AlreadyRegisteredBehaviors.IgnoreIfExists
            );
            // The contactless service needs only the logger factory and is not passed to any other
            // service here.
            IContactlessPaymentService contactlessPaymentService = new ContactlessPaymentService(loggerFactory);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IContactlessPaymentService>(
                contactlessPaymentService,
                AlreadyRegisteredBehaviors.IgnoreIfExists
            );

            // PaymentService draws on the redirector and on the gift card, credit card and
            // external payment instances built above, so it is the last payment piece created.
            IPaymentService paymentService =
                new PaymentService(
                    ClientInterface,
                    redirectorService,
                    giftCardService,
                    creditCardService,
                    externalPaymentService,
                    loggerFactory);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IPaymentService>(paymentService, AlreadyRegisteredBehaviors.IgnoreIfExists);

            // The comp card service, like the contactless one, stands alone and takes only the
            // logger factory.
            ICompCardService compCardService = new CompCardService(loggerFactory);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<ICompCardService>(compCardService, AlreadyRegisteredBehaviors.IgnoreIfExists);

            // The device event listener takes no constructor arguments and is only registered, not
            // passed to other services.
            IPaymentDeviceEventListener paymentDeviceEventListener = new PaymentDeviceEventListener();
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IPaymentDeviceEventListener>(
                paymentDeviceEventListener,
                AlreadyRegisteredBehaviors.IgnoreIfExists
            );
            // These expose through their interfaces the OrderingFunctionHelperProxy.Instance and
            // OrderingValidationHelper.Instance values that were already handed to the credit
            // card, loyalty and redirector services above.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IOrderingFunctionHelper>(OrderingFunctionHelperProxy.Instance, AlreadyRegisteredBehaviors.IgnoreIfExists);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IOrderingValidationHelper>(OrderingValidationHelper.Instance, AlreadyRegisteredBehaviors.IgnoreIfExists);

            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IOrderingFlowValidator>(new OrderingFlowValidator(), AlreadyRegisteredBehaviors.IgnoreIfExists);

            // The order status events (055) the main view hands the state's events to.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<IOrderStatusEventProcessor>(new OrderStatusEventProcessor(loggerFactory.CreateLogger<OrderStatusEventProcessor>()), AlreadyRegisteredBehaviors.IgnoreIfExists);
        }
        #endregion
    }
}
