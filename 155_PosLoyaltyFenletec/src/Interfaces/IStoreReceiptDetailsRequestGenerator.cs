using Pos.State;
using Pos.Loyalty.Fenletec.Client;

namespace Pos.Loyalty.Fenletec.Interfaces
{
    /// <summary>
    /// Interface for store receipt request generator
    /// </summary>
    public interface IStoreReceiptDetailsRequestGenerator
    {
        /// <summary>
        /// Generate Store Receipt Details Request
        /// </summary>
        /// <param name="order">Order associated with the fenletec transaction</param>
        /// <param name="destination">Order destination</param>
        /// <param name="fenletecKey">Fenletec key</param>
        /// <param name="toVoid">True if posting a void, false otherwise</param>
        /// <returns>Generated StoreReceiptDetailsRequest</returns>
        StoreReceiptDetailsRequest GenerateStoreReceiptDetailsRequest(Order order, Destination destination, string fenletecKey, bool toVoid);
    }
}
