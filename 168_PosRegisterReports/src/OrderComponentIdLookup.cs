using System.Collections.Generic;

namespace Pos.Register.Reports
{
    /// <summary>
    /// A set of (order id, component id) pairs, such as the payments already counted for an order.
    /// </summary>
    public class OrderComponentIdLookup
    {
        private readonly HashSet<KeyValuePair<long, int>> _ids = new HashSet<KeyValuePair<long, int>>();

        public void Add(long orderId, int componentId)
        {
            _ids.Add(new KeyValuePair<long, int>(orderId, componentId));
        }

        public bool Contains(long orderId, int componentId)
        {
            return _ids.Contains(new KeyValuePair<long, int>(orderId, componentId));
        }
    }
}
