/*
 * Declares a disposable, object-keyed set of Func<T> actions that can be run all together, by
 * chosen keys, or just those not completed.
 */
using System;
using System.Collections.Generic;

namespace Pos.Windows.Tasks
{
    public interface IActionRunnerManager<T> : IDisposable
    {
        void AddIfNotExists(object key, Func<T> actionToExecute);
        ActionRunnerExecutionResults<T> ExecuteAll();
        ActionRunnerExecutionResults<T> ExecuteSpecific(IEnumerable<object> keys);
        /// <summary>
        /// breakOnFirstException defaults to false when omitted.
        /// </summary>
        ActionRunnerExecutionResults<T> ExecuteUncompletedNotRunOrFailed(bool breakOnFirstException = false);
    }
}
