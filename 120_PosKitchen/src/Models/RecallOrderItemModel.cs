/*
 * A plain data row of the recall list. The recall model fills every field, and recalling an order
 * reads back only its KitchenOrderId.
 */
using System;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// One bumped order in the recall list.
    /// </summary>
    public class RecallOrderItemModel : IRecallOrderItemModel
    {
        public string DestinationName { get; set; }
        public int Index { get; set; }
        public int KitchenOrderId { get; set; }
        public DateTime OpenTime { get; set; }
        public string OrderName { get; set; }
        public decimal Total { get; set; }
    }
}
