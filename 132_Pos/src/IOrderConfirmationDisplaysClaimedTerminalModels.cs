using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// The claimed terminal models of the order confirmation displays.
    /// </summary>
    public interface IOrderConfirmationDisplaysClaimedTerminalModels : IList<OrderConfirmationDisplayClaimedTerminalModel>, ISerialize, IXmlSerialize
    {
        void AddRange(IEnumerable<OrderConfirmationDisplayClaimedTerminalModel> collection);
    }
}
