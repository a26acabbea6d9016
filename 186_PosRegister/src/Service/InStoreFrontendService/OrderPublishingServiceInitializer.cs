using Microsoft.Extensions.DependencyInjection;
using Pos.Register.DataPublisher.Interfaces;
using Pos.Register.DataPublisher.Interfaces.Order;
using Pos.Windows;
using InStoreFrontendService.TerminalClient.Services;

namespace Pos.Register.Service.InStoreFrontendService
{
    /// <summary>
    /// Runs at terminal startup to prepare order publishing; it does nothing unless the
    /// order-publishing feature flag is on.
    /// </summary>
    public class OrderPublishingServiceInitializer : ServiceInitializer
    {
        private IOrderDataFeedConfigurationRepository _orderDataFeedConfigurationRepository;
        private IAssumedAwsCredentialsRepository _assumedAwsCredentialsRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderPublishingServiceInitializer"/> class.
        /// </summary>
        /// <param name="orderDataFeedConfigurationRepository">The order data feed configuration repository.</param>
        /// <param name="assumedAwsCredentialsRepository">The assume AWS role credentials repository.</param>
        public OrderPublishingServiceInitializer(
            IOrderDataFeedConfigurationRepository orderDataFeedConfigurationRepository,
            IAssumedAwsCredentialsRepository assumedAwsCredentialsRepository)
        {
            _orderDataFeedConfigurationRepository = orderDataFeedConfigurationRepository;
            _assumedAwsCredentialsRepository = assumedAwsCredentialsRepository;
        }

        /// <summary>
        /// Initializes the core.
        /// </summary>
        public override void InitializeCore()
        {   
            // Only initialize services if the feature flag is enabled
            if (FeatureFlagValueService.GetValue("Register.PublishOrderDataToDataStream"))
            {
                // Credentials are loaded before the order data feed settings, and both are skipped
                // when the flag is off.
                InitializeAwsCredentialsService();
                InitializeOrderPublishingService();
            }
        }

        private void InitializeOrderPublishingService()
        {
            // GetService returns null when the type is not registered, so the Initialize call
            // below would then throw a NullReferenceException.
            var orderDataFeedConfigRepo = PosApp.ServiceProvider.GetService<IOrderDataFeedConfigurationRepository>();
            var orderDataFeedConfigService = PosApp.ServiceProvider.GetService<IOrderDataFeedConfigurationService>();
            // The feed settings are loaded through the terminal's in-store frontend service from
            // the base initializer.
            orderDataFeedConfigRepo.Initialize(this.TerminalInStoreFrontendService);
        }

        private void InitializeAwsCredentialsService()
        {
            // GetService returns null when the type is not registered, so the Initialize call
            // below would then throw a NullReferenceException.
            var assumdAwsCredentilasRepo = PosApp.ServiceProvider.GetService<IAssumedAwsCredentialsRepository>();
            var assumedAwsCredentilasService = PosApp.ServiceProvider.GetService<IAssumedAwsCredentialsService>();
            assumdAwsCredentilasRepo.Initialize(this.TerminalInStoreFrontendService);
        }
    }
}
