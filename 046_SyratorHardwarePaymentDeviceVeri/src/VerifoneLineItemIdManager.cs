namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    using Syrator.Hardware.PaymentDevice.Core;
    using System.Collections.Generic;

    /// <summary>
    /// The LINE_ITEM_ID the terminal knows each shown order line by, kept per line key
    /// (the line's id and type) so that a line is removed under the id it was added with.
    /// </summary>
    internal class VerifoneLineItemIdManager
    {
        private readonly Dictionary<string, long> _ids = new Dictionary<string, long>();
        private long _lastId;

        /// <summary>
        /// A line added again under the same key keeps its id.
        /// </summary>
        public long AllocateIdForItem(string key, PaymentDeviceOrderItemType orderItemType)
        {
            if (!_ids.TryGetValue(key, out var id))
            {
                id = ++_lastId;
                _ids[key] = id;
            }

            return id;
        }

        public long GetIdForItem(string key, PaymentDeviceOrderItemType orderItemType)
        {
            return _ids.TryGetValue(key, out var id) ? id : 0;
        }

        public void Remove(string key)
        {
            _ids.Remove(key);
        }

        public void Clear()
        {
            _ids.Clear();
            _lastId = 0;
        }
    }
}
