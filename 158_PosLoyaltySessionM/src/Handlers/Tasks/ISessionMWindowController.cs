/*
 * Declares running a delegate as a wait action; one form returns its result and takes an optional
 * message.
 */
using System;

namespace Pos.Loyalty.SessionM.Handlers.Tasks
{
    public interface ISessionMWindowController
    {
        T PerformWaitAction<T>(Func<T> func, string message = null);
        void PerformWaitAction(Action action);
    }
}
