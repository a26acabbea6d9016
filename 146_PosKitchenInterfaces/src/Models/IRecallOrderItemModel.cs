/*
 * Describes one row of the recall list: its index, kitchen order id, name, destination, open time
 * and decimal total.
 */
using System;

namespace Pos.Kitchen.Interfaces.Models;

public interface IRecallOrderItemModel
{
    string DestinationName { get; set; }
    int Index { get; set; }
    int KitchenOrderId { get; set; }
    DateTime OpenTime { get; set; }
    string OrderName { get; set; }
    decimal Total { get; set; }
}
