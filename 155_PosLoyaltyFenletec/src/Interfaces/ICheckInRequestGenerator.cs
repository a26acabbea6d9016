using Pos.State;
using Pos.Loyalty.Fenletec.Client;
using System.Collections.Generic;

namespace Pos.Loyalty.Fenletec.Interfaces
{
    using MenuItem = Pos.Loyalty.Fenletec.Client.MenuItem;

    /// <summary>
    /// Interface for Check-In request generator
    /// </summary>
    public interface ICheckInRequestGenerator
    {
        /// <summary>
        /// Generate Check-In Request
        /// </summary>
        /// <param name="order">Order associated with the fenletec transaction</param>
        /// <param name="destination">Order destination</param>
        /// <param name="menuItems">List of menu items to be used</param>
        /// <param name="fenletecKey">Fenletec key</param>
        /// <returns>Generated CreateCheckInRequest</returns>
        CreateCheckInRequest GenerateCheckInRequest(Order order, Destination destination, List<MenuItem> menuItems, string fenletecKey);
    }
}
