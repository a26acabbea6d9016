/*
 * Runs one function and records its outcome instead of letting exceptions escape. HasRun is set
 * once any run starts, Completed only when the latest run returned, and LastResult holds the value
 * of the latest run that returned. A throwing run is logged and gives default(T).
 */
using Microsoft.Extensions.Logging;
using Pos.Exceptions;
using System;

namespace Pos.Windows.Tasks
{
    public class ActionRunner<T> : IActionRunner<T>
    {
        private readonly Func<T> _actionToExecute;
        private readonly ILogger _logger;
        public bool Completed { get; private set; }
        public bool HasRun { get; private set; }
        public T LastResult { get; private set; }

        public ActionRunner(Func<T> actionToExecute, ILogger logger)
        {
            _actionToExecute = actionToExecute;
            _logger = logger;
        }

        public T SafeExecute()
        {
            HasRun = true;
            // Cleared before each run so a failure after an earlier success still shows as not
            // completed, while LastResult keeps that earlier value.
            Completed = false;

            try
            {
                var results = _actionToExecute.Invoke();
                Completed = true;
                LastResult = results;
                return results;
            }
            catch (LocationNotFoundException ex)
            {
                // Location lookup failures are logged as errors; every other exception is logged
                // as critical.
                _logger.LogError(ex, "Failed to execute action, ignoring exception");
            }
            catch (Exception ex)
            {
                _logger.LogCritical(ex, "Failed to execute action, ignoring exception");
            }

            return default(T);
        }
    }
}
