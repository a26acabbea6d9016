/*
 * Plain record of a kitchen bump for one order item: queue, location, order, item and send number,
 * with fire, send and bump times.
 */
using System;

namespace Pos.Historical.Kitchen
{
    public class HistoricalItemBump
    {
        public DateTime BumpTime { get; set; }
        public DateTime FireTime { get; set; }
        public int KitchenQueueId { get; set; }
        public Guid LocationId { get; set; }
        public long OrderId { get; set; }
        public int OrderItemId { get; set; }
        public short SendNumber { get; set; }
        public DateTime SendTime { get; set; }
    }
}
