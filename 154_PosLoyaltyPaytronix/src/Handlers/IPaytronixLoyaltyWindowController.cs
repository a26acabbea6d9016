/*
 * Runs an action, or a function returning its value, as a wait action.
 */
using System;

namespace Pos.Loyalty.Paytronix.Handlers
{
    public interface IPaytronixLoyaltyWindowController
    {   
        void PerformWaitAction(Action action);

        T PerformWaitAction<T>(Func<T> func);
    }
}
