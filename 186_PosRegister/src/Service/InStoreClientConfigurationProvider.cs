using System;
using Pos.InStoreClientService.Message;
using Pos.Windows.Service;
using Syrator.InStoreFrontendService.Contracts;

namespace Pos.Register.Service
{
    /// <summary>
    /// The terminal's client configuration (the AWS proxy, the data mesh, SQS) as the in-store
    /// frontend service gives it, asked each time; none while the terminal has no frontend service.
    /// </summary>
    public class InStoreClientConfigurationProvider : IInStoreClientConfigurationProvider
    {
        private readonly Func<IInStoreFrontendServiceFactory> _frontendServiceFactory;

        public InStoreClientConfigurationProvider(Func<IInStoreFrontendServiceFactory> frontendServiceFactory)
        {
            _frontendServiceFactory = frontendServiceFactory;
        }

        public event EventHandler<InStoreClientConfigurationChangedEventArgs> ConfigurationChanged;

        public InStoreClientConfiguration GetCurrentConfiguration()
        {
            return _frontendServiceFactory()?.CreateService()?.GetInStoreClientConfiguration(new GetInStoreClientConfigurationRequest());
        }
    }
}
