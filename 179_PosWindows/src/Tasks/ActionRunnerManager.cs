/*
 * Keeps a set of keyed action runners and runs chosen subsets of them in sequence, gathering their
 * results into one ActionRunnerExecutionResults. Runners are added once per key and keep their run
 * state between executions, so ExecuteUncompletedNotRunOrFailed can rerun only those that never
 * completed or whose last result the failure test rejects. Dispose sets a cancel flag that stops a
 * batch before its next runner and empties the set.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Windows.Tasks
{
    public class ActionRunnerManager<T> : IActionRunnerManager<T>, IDisposable
    {
        private readonly IDictionary<object, IActionRunner<T>> _actionRunners;
        private bool _cancelAllActions = false;
        private readonly Func<T, bool> _executionFailedFunc;
        private readonly ILoggerFactory _loggerFactory;

        public ActionRunnerManager(Func<T, bool> executionFailedFunc, ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
            _actionRunners = new Dictionary<object, IActionRunner<T>>();
            _executionFailedFunc = executionFailedFunc;
        }

        public void AddIfNotExists(object key, Func<T> actionToExecute)
        {
            // A second add with an existing key is ignored and the first action stays.
            if (!_actionRunners.ContainsKey(key))
            {
                var ar = new ActionRunner<T>(actionToExecute, _loggerFactory.CreateLogger<ActionRunner<T>>());
                _actionRunners.Add(key, ar);
            }
        }

        public void Dispose()
        {
            _cancelAllActions = true;
            _actionRunners.Clear();
        }

        private ActionRunnerExecutionResults<T> Execute(IList<IActionRunner<T>> actionRunners, bool breakOnFirstException)
        {
            if (!actionRunners.Any())
            {
                return new ActionRunnerExecutionResults<T>
                {
                    AllCompleted = true
                };
            }

            var returnValue = new ActionRunnerExecutionResults<T>
            {
                AllCompleted = true
            };

            foreach (var actionRunner in actionRunners)
            {
                // Checked before each runner, so disposing during a batch stops the runners not
                // yet started and marks the batch incomplete; the batch works on its own copied
                // list, so clearing the dictionary does not disturb the loop.
                if (_cancelAllActions)
                {
                    returnValue.AllCompleted = false;
                    return returnValue;
                }

                var results = actionRunner.SafeExecute();
                // Results of failed runs are default(T) and are left out, so CompletedResults can
                // hold fewer entries than the batch had runners.
                if (actionRunner.Completed)
                {
                    returnValue.CompletedResults.Add(results);
                }
                else
                {
                    returnValue.AllCompleted = false;
                    // Without this flag a failed runner only clears AllCompleted and the remaining
                    // runners still run.
                    if (breakOnFirstException)
                    {
                        return returnValue;
                    }
                }
            }

            return returnValue;
        }

        public ActionRunnerExecutionResults<T> ExecuteAll()
        {
            return Execute(_actionRunners.Values.ToList(), false);
        }

        public ActionRunnerExecutionResults<T> ExecuteSpecific(IEnumerable<object> keys)
        {
            // Keys are matched with Contains, so unknown keys are skipped; runners run in
            // dictionary order, not in the order of the keys.
            return Execute(_actionRunners.Where(ar => keys.Contains(ar.Key)).Select(ar => ar.Value).ToList(), false);
        }

        public ActionRunnerExecutionResults<T> ExecuteUncompletedNotRunOrFailed(bool breakOnFirstException = false)
        {
            if (_executionFailedFunc == null)
            {
                throw new ArgumentException("No success determiner function set");
            }

            // A runner that has never run has Completed false and is included; a completed runner
            // is included again only when the failure test rejects its last result.
            return Execute(_actionRunners.Values.Where(ar => !ar.Completed || HasLastRunFailed(ar)).ToList(),
                breakOnFirstException);
        }

        private bool HasLastRunFailed(IActionRunner<T> actionRunner)
        {
            // The HasRun check keeps the failure test from seeing the default LastResult of a
            // runner that never ran.
            return actionRunner.HasRun && _executionFailedFunc.Invoke(actionRunner.LastResult);
        }
    }
}
