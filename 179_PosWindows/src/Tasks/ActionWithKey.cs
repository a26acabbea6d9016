/*
 * Pairs an arbitrary key object with a function returning bool; both can be reassigned after
 * construction.
 */
using System;

namespace Pos.Windows.Tasks
{
    public class ActionWithKey
    {
        public ActionWithKey(object key, Func<bool> action)
        {
            Key = key;
            Action = action;
        }

        public object Key { get; set; }
        public Func<bool> Action { get; set; }
    }
}
