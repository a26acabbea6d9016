using System;
using Pos.State.Events.Data;
using Pos.Windows.Enums;
using System.Threading.Tasks;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines a public contract for handling events regarding end of day processing.
    /// </summary>
    public interface IEndOfDayService
    {
        /// <summary>
        /// Gets the status of end of day processing.
        /// </summary>
        EndOfDayStatus Status { get; }

        /// <summary>
        /// Occurs when end of day employee monitoring successfully finishes.
        /// </summary>
        Task OnCompleted(int terminalId, int employeeId, DateTime newBusinessDate, NewBusinessDateDetails newBusinessDateDetails, int eventSource);

        /// <summary>
        /// Occurs when end of day employee monitoring unexpectedly completes without running to
        /// completion or throws an exception during the process.
        /// </summary>
        void OnFailed(int terminalId);

        /// <summary>
        /// Occurs when end of day employee monitoring begins.
        /// </summary>
        void OnStarted(int terminalId);

        /// <summary>
        /// Runs the end of day service.
        /// </summary>
        /// <param name="ignoreCardBatchCloseFailures">
        /// if set to <c>true</c>, ignores card batch close failures.
        /// </param>
        /// <param name="ignoreBusinessDateValidation">if set to <c>true</c> ignore business date validation.</param>
        /// <param name="scheduledEventId">The ID for a scheduled event that, if existing, initiated the new business date.</param>
        void Run(bool ignoreCardBatchCloseFailures, bool ignoreBusinessDateValidation, int scheduledEventId = 0);
    }
}
