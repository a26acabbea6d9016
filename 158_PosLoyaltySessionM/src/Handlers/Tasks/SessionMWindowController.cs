/*
 * Runs a piece of work behind the POS wait dialog, using the loyalty-provider message unless
 * another is given. The generic overload captures the delegate's value in a local and returns it
 * once the wait action completes.
 */
using Pos.Windows;
using System;

namespace Pos.Loyalty.SessionM.Handlers.Tasks
{
    public class SessionMWindowController : ISessionMWindowController
    {
        public T PerformWaitAction<T>(Func<T> func, string message = null)
        {
            // Starts at default(T), so a reference type gives null if func produces nothing.
            T result = default(T);
            WindowController.PerformWaitAction(message ?? Loyalty.SessionM.Properties.Resources.ContactingLoyaltyProvider, delegate
            {
                result = func();
            }, false);
            return result;
        }

        public void PerformWaitAction(Action action)
        {
            WindowController.PerformWaitAction(Loyalty.SessionM.Properties.Resources.ContactingLoyaltyProvider, action, false);
        }
    }
}
