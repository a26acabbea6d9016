using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// The claimable terminal models of the order confirmation displays.
    /// </summary>
    public interface IOrderConfirmationDisplaysClaimableTerminalModels : IList<OrderConfirmationDisplayClaimableTerminalModel>, ISerialize, IXmlSerialize
    {
        void AddRange(IEnumerable<OrderConfirmationDisplayClaimableTerminalModel> collection);
    }
}
