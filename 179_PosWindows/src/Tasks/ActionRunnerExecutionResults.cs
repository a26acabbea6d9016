/*
 * Collects the results of the runners that completed, plus a flag telling whether every runner in
 * the batch completed.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pos.Windows.Tasks
{
    public class ActionRunnerExecutionResults<T>
    {
        public bool AllCompleted { get; set; }
        public IList<T> CompletedResults { get; }

        public ActionRunnerExecutionResults()
        {
            CompletedResults = new List<T>();
        }

        public static ActionRunnerExecutionResults<T> CreateEmptyResults()
        {
            return new ActionRunnerExecutionResults<T>
            {
                AllCompleted = true
            };
        }

        /// <summary>
        /// True only when every runner completed and the predicate accepts each result; an empty
        /// batch with AllCompleted set gives true.
        /// </summary>
        public bool WasSuccessful(System.Func<T, bool> isSuccessulResult)
        {
            return AllCompleted && CompletedResults.All(isSuccessulResult);
        }
    }
}
