using System;

namespace Pos.Windows.Config
{
    /// <summary>
    /// Registers the services of a terminal application with the service provider.
    /// </summary>
    public interface IServiceProviderRegistrar : IDisposable
    {
        void RegisterServices();
    }
}
