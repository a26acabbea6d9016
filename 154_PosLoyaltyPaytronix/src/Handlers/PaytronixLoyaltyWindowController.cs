using System;
using Pos.Windows;

namespace Pos.Loyalty.Paytronix.Handlers
{
    /// <summary>
    /// Runs each processor call behind the register's wait window ("contacting the loyalty
    /// processor").
    /// </summary>
    public class PaytronixLoyaltyWindowController : IPaytronixLoyaltyWindowController
    {
        public void PerformWaitAction(Action action)
        {
            WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, action);
        }

        public T PerformWaitAction<T>(Func<T> func)
        {
            T result = default(T);
            WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, () => result = func());
            return result;
        }
    }
}
