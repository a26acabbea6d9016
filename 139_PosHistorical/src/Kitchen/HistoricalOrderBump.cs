/*
 * Plain record of a whole-order kitchen bump, keyed by queue, location, order and send number,
 * with send and bump times.
 */
using System;

namespace Pos.Historical.Kitchen
{
    public class HistoricalOrderBump
    {
        public DateTime BumpTime { get; set; }
        public int KitchenQueueId { get; set; }
        public Guid LocationId { get; set; }
        public long OrderId { get; set; }
        public short SendNumber { get; set; }
        public DateTime SendTime { get; set; }
    }
}
