/*
 * Restarts the terminal on a background task after clearing the location's in-store topology and
 * disconnecting the primary connection with the given reason.
 */
using System;
using System.Threading.Tasks;
using Syrator.Foundation.Connections;
using Microsoft.Extensions.Logging;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Service
{
   public class RestartTerminalManager : IRestartTerminalManager
   {
      private const string ErrorRestartingTerminal = "Error occurred during restart of terminal.";
      private readonly ILogger<RestartTerminalManager> _logger;

      public RestartTerminalManager(ILogger<RestartTerminalManager> logger)
      {
         _logger = logger;
      }

      public void RestartTerminalWithoutTopology(DisconnectReason reason, string message)
      {
         try
         {
            var topologyService = Syrator.Services.ServiceProvider.Instance.GetService<IInStoreTopologyService>();
            // The work runs on a task that is not awaited, so the method returns before the
            // restart happens, and exceptions thrown inside the task are not caught here.
            Task.Factory.StartNew((() =>
            {
               // Topology clearing is skipped if no service is registered; the disconnect always
               // comes before the restart.
               topologyService?.ClearLocationInStoreTopology();
               PosWindowsClient.Instance.PrimaryConnection.Disconnect(reason);
               PosWindowsClient.Instance.Restart(message);
            }));
         }
         catch (AggregateException ex)
         {
            // Each inner exception of the flattened aggregate is logged, and the aggregate is not
            // rethrown.
            foreach (var innerEx in ex.Flatten().InnerExceptions)
            {
               _logger.LogError(innerEx, ErrorRestartingTerminal);
            }
         }
         catch (Exception ex)
         {
            // Synchronous failures, such as resolving the topology service, are logged and
            // rethrown.
            _logger.LogError(ex, ErrorRestartingTerminal);
            throw;
         }
      }
   }
}
