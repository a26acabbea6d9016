using System.Collections.Generic;

namespace Pos.State
{
    /// <summary>
    /// Represents a list of orders.
    /// </summary>
    /// <seealso cref="System.Collections.Generic.List{Pos.State.Order}" />
    public sealed class OrderList : List<Order>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderList" /> class.
        /// </summary>
        /// <param name="orders">The orders.</param>
        public OrderList(IEnumerable<Order> orders)
            : base(orders)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderList" /> class.
        /// </summary>
        public OrderList()
        {
        }

        #endregion Constructors
    }
}
