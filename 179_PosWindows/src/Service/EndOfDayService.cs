using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pos.State.Events.Data;
using Pos.Windows.Enums;
using Pos.Windows.Tasks;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Follows the end of day events of the store on a terminal: Status is Running from the
    /// started event until the completed or failed event, which starts the terminal's new business date. The register's service derives from it
    /// to run end of day itself.
    /// </summary>
    public class EndOfDayService : IEndOfDayService
    {
        protected readonly ILogger<IEndOfDayService> Logger;

        public EndOfDayService(ILogger<IEndOfDayService> logger)
        {
            Logger = logger;
        }

        public EndOfDayStatus Status { get; protected set; } = EndOfDayStatus.Idle;

        /// <summary>
        /// The terminal's state takes the new business date (the store's took it with the end of day),
        /// and the terminal synchronizes again: its event controller ignores the store's events after
        /// the completed end of day (EventController.Process) until the connection's synchronization,
        /// which loads the new business date's state and subscribes to the events, resumes them.
        /// </summary>
        public virtual Task OnCompleted(int terminalId, int employeeId, DateTime newBusinessDate, NewBusinessDateDetails newBusinessDateDetails, int eventSource)
        {
            Logger?.LogInformation($"End of day completed by terminal {terminalId}; new business date {newBusinessDate:d}.");
            var state = PosWindowsClient.ClientInterface;
            lock (state.LockObject)
            {
                state.BusinessDate = newBusinessDate;
            }

            Status = EndOfDayStatus.Idle;
            (Syrator.Services.ServiceProvider.Instance.ResolveInstance<IServerClientSynchronizationManager>() as IClientSynchronizationManager)?.Synchronize(SynchronizationType.Connection);
            return Task.CompletedTask;
        }

        public virtual void OnFailed(int terminalId)
        {
            Logger?.LogWarning($"End of day failed on terminal {terminalId}.");
            Status = EndOfDayStatus.Idle;
        }

        public virtual void OnStarted(int terminalId)
        {
            Logger?.LogInformation($"End of day started by terminal {terminalId}.");
            Status = EndOfDayStatus.Running;
        }

        /// <summary>
        /// End of day runs on the register; a terminal whose service does not override this only
        /// records the request.
        /// </summary>
        public virtual void Run(bool ignoreCardBatchCloseFailures, bool ignoreBusinessDateValidation, int scheduledEventId = 0)
        {
            Logger?.LogWarning("End of day was requested on a terminal that does not run it.");
        }
    }
}
