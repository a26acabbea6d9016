using System;

namespace Pos.Windows.Interfaces.Utilities
{
    /// <summary>
    /// Contract for computing an order's CALVAVEX code from the order and the venue's local opening
    /// time. The two overloads differ only in whether the caller chooses padding; the shorter one
    /// leaves that choice to the implementation.
    /// </summary>
    public interface ICalvavexCodeCalculator
    {
        /// <summary>
        /// Gets the CALVAVEX code for an order.
        /// </summary>
        /// <param name="order">The order to calculate the CALVAVEX code for.</param>
        /// <param name="localOpenTime">The current local open time.</param>
        /// <param name="includePadding">Whether the result is padded.</param>
        /// <returns>The CALVAVEX code.</returns>
        string GetCalvavexCode(Pos.State.Order order, DateTime localOpenTime, bool includePadding);

        /// <summary>
        /// Gets the CALVAVEX code for an order.
        /// </summary>
        /// <param name="order">The order to calculate the CALVAVEX code for.</param>
        /// <param name="localOpenTime">The current local open time.</param>
        /// <returns>The CALVAVEX code.</returns>
        string GetCalvavexCode(Pos.State.Order order, DateTime localOpenTime);
    }
}
