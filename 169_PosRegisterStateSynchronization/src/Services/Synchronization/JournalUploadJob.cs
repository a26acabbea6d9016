/*
 * Wraps an action and the message it will receive, so a job queue can run it later through one
 * parameterless call.
 */
using System;
using Pos.Register.StateSynchronization.Services.Interfaces;

namespace Pos.Register.StateSynchronization.Services.Synchronization
{
    public class JournalUploadJob: IJobRunner
    {
        public Action<string> JobAction;
        public string JobMessage;

        public JournalUploadJob(Action<string> action, string message)
        {
            JobAction = action;
            JobMessage = message;
        }

        public void InvokeAction()
        {
            // The public fields can be reassigned after construction, so null is checked at call
            // time and reported as InvalidOperationException.
            if (JobAction == null)
            {
                throw new InvalidOperationException("Action cannot be null");
            }

            JobAction(JobMessage);
        }
    }
}
