using InStoreFrontendService.Client;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines an interface for an in-store frontend options provider.
    /// </summary>
    public interface IInStoreFrontendServiceOptionsProvider
    {
        /// <summary>
        /// Gets the in-store frontend options.
        /// </summary>
        /// <returns><see cref="HttpInStoreFrontendServiceOptions" /></returns>
        HttpInStoreFrontendServiceOptions GetOptions();
    }
}
