using System.Collections.Generic;

namespace Pos.Reporting
{
    /// <summary>
    /// The components (payments, deposits) of orders already counted by a report, by order and
    /// component id, so a later pass over the same orders leaves them out.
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
