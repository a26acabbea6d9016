/*
 * Registers logging using the legacy options, with a log file base of "pos.logging" that the
 * builder extension later turns into an absolute path.
 */
using Syrator.Extensions.Logging.Legacy;
using Microsoft.Extensions.DependencyInjection;
using Pos.InStore.CommunicationHub.WindowsService.Logging;

namespace Pos.InStore.CommunicationHub.WindowsService
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddCommunicationHubLogging(this IServiceCollection serviceCollection)
        {
            var loggingOptions = new SyratorLegacyLoggingOptionsBuilder().Build(options => options.PathAndFileNameBase = "pos.logging");
            // The same options instance is handed on, and the builder extension rewrites its path.
            serviceCollection.AddLogging(cfg => cfg.AddCommunicationHubLogging(loggingOptions));
            return serviceCollection;
        }
    }
}
