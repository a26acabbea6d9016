using System;
using Syrator.InStoreFrontendService.Contracts;

namespace Pos.Register.Service
{
    /// <summary>
    /// Raised by IInStoreClientConfigurationProvider.ConfigurationChanged with the new configuration
    /// and the parts of it that changed.
    /// </summary>
    public class InStoreClientConfigurationChangedEventArgs : EventArgs
    {
        public InStoreClientConfigurationChangedEventArgs(InStoreClientConfiguration configuration, InStoreClientConfigurationTypes changedTypes)
        {
            Configuration = configuration;
            ChangedTypes = changedTypes;
        }

        public InStoreClientConfigurationTypes ChangedTypes { get; }

        public InStoreClientConfiguration Configuration { get; }
    }
}
