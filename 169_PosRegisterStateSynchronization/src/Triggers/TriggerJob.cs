/*
 * Holds an action that takes a string, together with the message string meant to be passed to it.
 */
using System;

namespace Pos.Register.StateSynchronization.Triggers
{
    public class TriggerJob
    {
        public Action<string> JobAction;
        public string JobMessage;

        public TriggerJob(Action<string> action, string message)
        {
            JobAction = action;
            JobMessage = message;
        }
    }
}
