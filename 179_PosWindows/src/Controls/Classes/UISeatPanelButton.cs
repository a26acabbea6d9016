/*
 * A WPF button for one seat whose pressed look shows whether that seat is the order's current
 * seat. It binds to itself and uses a 16-point font.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pos.Windows.Controls.Classes
{
    public class UISeatPanelButton : Button
    {
        public Brush SelectedBrush { get; set; }
        public byte Seat { get; set; }

        public UISeatPanelButton()
        {
            this.DataContext = this;
            this.FontSize = 16;
        }

        private bool IsSeatSelected()
        {
            return this.Seat == Pos.Windows.OrderController.OrderManager.CurrentSeat;
        }

        /// <summary>
        /// Must be called when the current seat changes, because the button does not watch
        /// OrderManager itself.
        /// </summary>
        public void UpdateStatus()
        {
            this.IsPressed = this.IsSeatSelected();
        }

        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);

            // Re-presses the button when it is released while its seat is still current, so a
            // click or mouse-up cannot make the selected seat look unselected.
            if (this.IsSeatSelected() == true && (bool)e.NewValue == false)
                this.IsPressed = true;
        }
    }
}
