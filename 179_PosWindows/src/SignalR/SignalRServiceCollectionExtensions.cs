/*
 * Registers SignalRLogManager as the single shared ISignalRLogManager and returns the collection
 * so further registrations can be chained.
 */
using Microsoft.Extensions.DependencyInjection;
using Pos.Windows.SignalR.Logging;

namespace Pos.Windows.SignalR
{
   public static class SignalRServiceCollectionExtensions
   {
      public static IServiceCollection AddSignalRServices(this IServiceCollection serviceCollection)
      {
         return serviceCollection.AddSingleton<ISignalRLogManager, SignalRLogManager>();
      }
   }
}
