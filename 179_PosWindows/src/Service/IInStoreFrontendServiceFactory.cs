using InStoreFrontendService.TerminalClient;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines an interface for an in store frontend service factory.
    /// </summary>
    public interface IInStoreFrontendServiceFactory
    {
        /// <summary>
        /// Creates an ITerminalInStoreFrontendClientService.
        /// </summary>
        /// <returns>The in-store frontend client service.</returns>
        ITerminalInStoreFrontendService CreateService();
    }
}
