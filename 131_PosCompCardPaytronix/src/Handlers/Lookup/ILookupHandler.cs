namespace Pos.CompCard.Paytronix.Handlers.Lookup
{
    using System.Collections.Generic;
    using Syrator.Gift.Paytronix.Structures;

    /// <summary>
    /// Provides an interface to lookup the Paytronix SWS Comp Card Account.
    /// </summary>
    public interface ILookupHandler
    {
        #region Methods
        /// <summary>
        /// Lookup the account and apply any applicable rewards to a POS order.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="wallets">The wallets.</param>
        void Lookup(IOrder order, int currentEmployeeId, int currentTerminalId, List<wallet> wallets);
        #endregion Methods
    }
}
