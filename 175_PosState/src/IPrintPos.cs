using Microsoft.Extensions.Logging;
using Pos.State.Ordering;
using System.Collections.Generic;

namespace Pos.State
{
    /// <summary>
    ///     IPrintPos
    /// </summary>
    public interface IPrintPos
    {
        /// <summary>
        /// Prints pos chits.
        /// </summary>
        /// <param name="order">Order</param>
        /// <param name="itemsToPrint">Items</param>
        /// <param name="destinationId">Destination Id</param>
        /// <param name="terminalId">Terminal Id</param>
        /// <param name="isVoid">Is Void</param>
        /// <param name="loggerFactory">LoggerFactory</param>
        void PrintChits(Order order, IList<OrderItem> itemsToPrint, int destinationId, int terminalId, bool isVoid, ILoggerFactory loggerFactory);
    }
}
