using Pos.Register.DataPublisher.Interfaces;
using Pos.Register.DataPublisher.Interfaces.Order;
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
        /// <param name="orderDataFeedConfigurationService">The settings service, which loads the settings as its repository gets the service.</param>
        /// <param name="assumedAwsCredentialsService">The credentials service, which loads the credentials as its repository gets the service.</param>
        public OrderPublishingServiceInitializer(
            IOrderDataFeedConfigurationRepository orderDataFeedConfigurationRepository,
            IAssumedAwsCredentialsRepository assumedAwsCredentialsRepository,
            IOrderDataFeedConfigurationService orderDataFeedConfigurationService,
            IAssumedAwsCredentialsService assumedAwsCredentialsService)
        {
            // The services are taken so that they follow their repositories before these get the service.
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
            // The feed settings are loaded through the terminal's in-store frontend service from
            // the base initializer.
            _orderDataFeedConfigurationRepository.Initialize(this.TerminalInStoreFrontendService);
        }

        private void InitializeAwsCredentialsService()
        {
            _assumedAwsCredentialsRepository.Initialize(this.TerminalInStoreFrontendService);
        }
    }
}
