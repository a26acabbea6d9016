using System;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.InStoreClientService.Message;
using Pos.Windows.Service;
using Syrator.InStoreFrontendService.Contracts;

namespace Pos.Register.Service
{
    /// <summary>
    /// The terminal's client configuration (the AWS proxy, the data mesh, SQS) as the in-store
    /// frontend service gives it, asked each time; ConfigurationChanged is raised when it differs
    /// from the last one given. While the service fails (or gives none) the last one it gave
    /// stands, none before it gave one; the reason is logged.
    /// </summary>
    public class InStoreClientConfigurationProvider : IInStoreClientConfigurationProvider
    {
        private readonly Func<IInStoreFrontendServiceFactory> _frontendServiceFactory;
        private readonly ILogger<InStoreClientConfigurationProvider> _logger;
        private InStoreClientConfiguration _configuration;

        public InStoreClientConfigurationProvider(Func<IInStoreFrontendServiceFactory> frontendServiceFactory, ILogger<InStoreClientConfigurationProvider> logger)
        {
            _frontendServiceFactory = frontendServiceFactory;
            _logger = logger;
        }

        public event EventHandler<InStoreClientConfigurationChangedEventArgs> ConfigurationChanged;

        public InStoreClientConfiguration GetCurrentConfiguration()
        {
            InStoreClientConfiguration configuration;
            try
            {
                configuration = _frontendServiceFactory()?.CreateService()?.GetInStoreClientConfiguration(new GetInStoreClientConfigurationRequest());
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "The in-store frontend service gave no in-store client configuration: the last one it gave stands.");
                return _configuration;
            }

            if (configuration == null)
            {
                return _configuration;
            }

            var changed = InStoreClientConfigurationTypes.None;
            changed |= Differs(_configuration?.AwsClientProxy, configuration.AwsClientProxy) ? InStoreClientConfigurationTypes.AwsClientProxy : 0;
            changed |= _configuration?.RegionEndpoint != configuration.RegionEndpoint ? InStoreClientConfigurationTypes.AwsRegionEndpoint : 0;
            changed |= Differs(_configuration?.DataMesh, configuration.DataMesh) ? InStoreClientConfigurationTypes.DataLake : 0;
            changed |= Differs(_configuration?.Sqs, configuration.Sqs) ? InStoreClientConfigurationTypes.Sqs : 0;
            _configuration = configuration;
            if (changed != InStoreClientConfigurationTypes.None)
            {
                ConfigurationChanged?.Invoke(this, new InStoreClientConfigurationChangedEventArgs(configuration, changed));
            }

            return configuration;
        }

        private static bool Differs(object last, object current) => JsonConvert.SerializeObject(last) != JsonConvert.SerializeObject(current);
    }
}
