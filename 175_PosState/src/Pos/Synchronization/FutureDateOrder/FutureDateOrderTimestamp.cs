/*
 * Immutable pair of an order id and a timestamp, set in the constructor and exposed read-only.
 * FutureDateOrderTimestamps collects these, and the type has no serialization of its own.
 */
using System;

namespace Pos.Synchronization.FutureDateOrder
{
    public class FutureDateOrderTimestamp
    {
        #region Fields

        private readonly long _orderId;

        private readonly DateTime _timestamp;

        #endregion

        #region Properties

        public long OrderId
        {
            get
            {
                return _orderId;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
        }

        #endregion

        public FutureDateOrderTimestamp(long orderId, DateTime timestamp)
        {
            _orderId = orderId;
            _timestamp = timestamp;
        }
    }
}
