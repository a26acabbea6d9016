/*
 * An order with an owner name, an id, a total and an item list. The list starts empty, and Total
 * is not computed from the items.
 */
using System.Collections.Generic;

namespace Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE
{
    public class PosStateOrder
    {
        public PosStateOrder()
        {
            OrderItems = new List<PosStateOrderItem>();
        }

        public string OwnerDisplayName { get; set; }
        public long LongOrderId { get; set; }
        public decimal Total { get; set; }

        public List<PosStateOrderItem> OrderItems { get; set; }
    }
}
