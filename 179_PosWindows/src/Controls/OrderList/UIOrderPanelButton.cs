using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Pos.State;

namespace Pos.Windows.Controls.OrderList
{
    /// <summary>
    /// Button for one order whose colour reflects the order state and which stays pressed while its
    /// order is the current one.
    /// </summary>
    public class UIOrderPanelButton : Button
    {
        public SolidColorBrush ClosedOrderStateBrush { get; set; }
        public SolidColorBrush NewOrderStateBrush { get; set; }
        public SolidColorBrush OpenOrderStateBrush { get; set; }
        public Order Order { get; set; }

        public UIOrderPanelButton(Order order)
        {
            this.FontSize = 16;
            this.Order = order;
        }

        /// <summary>
        /// The three state brushes must be assigned before this runs, or the background becomes
        /// null.
        /// </summary>
        public void UpdateStatus()
        {
            SolidColorBrush brush;
            // Closed wins over new, so a closed order never shows the new-order colour.
            if (Order.Closed)
            {
                brush = ClosedOrderStateBrush;
            }
            else if (Order.IsNewOrder)
            {
                brush = NewOrderStateBrush;
            }
            else
            {
                brush = OpenOrderStateBrush;
            }

            // Only the button for the current order is pressed; every other button is released.
            if ((OrderController.GetCurrent() != null) && OrderController.GetCurrent().Id == Order.Id)
            {
                this.IsPressed = true;
            }
            else
            {
                this.IsPressed = false;
            }

            // If we don't do this then changing IsPressed will change the color of the button.

            this.Background = brush;
            // Setting the border as well keeps the pressed look from showing a different edge
            // colour.
            this.BorderBrush = brush;
        }

        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);

            // Don't allow the user to un-press buttons which represent the order currently being worked on.
            // IsPressed should only be set to true via UpdateStatus
            if ((OrderController.GetCurrent() != null) && (OrderController.GetCurrent().Id == Order.Id) && ((bool)e.NewValue == false))
            {
                this.IsPressed = true;
            }
        }
    }
}
