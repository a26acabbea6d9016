using Pos.State;

namespace Pos.Windows.Controls.OrderList
{
    /// <summary>
    /// The order list's way to the current order: hands on to OrderController, except that a list
    /// which may not update it (the customer display's) leaves the current order, seat and
    /// selection alone.
    /// </summary>
    public class InternalOrderController
    {
        public bool CanUpdateOrderController { get; set; } = true;

        public Order GetCurrent()
        {
            return Pos.Windows.OrderController.GetCurrent();
        }

        public void SetCurrent(Order order)
        {
            if (CanUpdateOrderController)
            {
                Pos.Windows.OrderController.SetCurrent(order, false);
            }
        }

        public void SetCurrentSeat(byte seat)
        {
            if (CanUpdateOrderController)
            {
                Pos.Windows.OrderController.SetCurrentSeat(seat);
            }
        }

        public void SelectionChanged()
        {
            if (CanUpdateOrderController)
            {
                Pos.Windows.OrderController.SelectionChanged();
            }
        }
    }
}
