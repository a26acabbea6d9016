using System;

namespace Pos.Windows.Controls.OrderList
{
    /// <summary>
    /// What UIOrderList.SelectOrderItem does beside selecting the item's rows.
    /// </summary>
    [Flags]
    public enum SelectOrderItemOptions
    {
        None = 0,
        NotifyOrderController = 1,
        GenerateOrderListUpdate = 2,
        Default = NotifyOrderController | GenerateOrderListUpdate,
    }
}
