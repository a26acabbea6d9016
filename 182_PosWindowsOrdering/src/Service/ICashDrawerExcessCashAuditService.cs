using System.Collections.Generic;

namespace Pos.Windows.Ordering.Service
{
    /// <summary>
    /// Provides a service to manage the <see cref="ExcessCashNotification"/>s.
    /// </summary>
    public interface ICashDrawerExcessCashAuditService
    {
        /// <summary>
        /// Gets the list of all received <see cref="ExcessCashNotification"/>s.
        /// </summary>
        List<ExcessCashNotification> ExcessCashNotifications { get; }

        /// <summary>
        /// Gets the list of all received <see cref="SkimEvent"/>s.
        /// </summary>
        List<SkimEvent> SkimEvents { get; }

        /// <summary>
        /// Prompts the current employee to skim the cash drawer corresponding to the specified till-number.
        /// </summary>
        /// <param name="tillNumber">The till number for the cash drawer to skim.</param>
        /// <returns>Returns <see langword="true"/> if skim was done for the cash drawer; otherwise false.</returns>
        bool ShowExcessCashWarning(int tillNumber);
    }
}
