/*
 * Displays a clock-out confirmation for the current employee, showing when the current shift
 * started and the present time as its end. The hour fields are set to "0:00" rather than computed.
 * The clock-out button only closes the dialog with a true result; the window itself changes no
 * shift state.
 */
using Syrator.Windows;

using Pos.State.Labor;
using Pos.Windows;

using System.Windows;

namespace Pos.Register
{
    public partial class ClockOutWindow : PosBaseWindow
    {
        public ClockOutWindow()
        {
            this.InitializeComponent();
            this.Loaded += this.OnLoaded;
            
            // Copies the active window's size and state so the dialog covers the same area.
            this.Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth;
                this.Height = this.Owner.ActualHeight;
                this.WindowState = this.Owner.WindowState;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ClientInterface clientInterface = PosWindowsClient.ClientInterface;

            if (this.Owner != null)
            {
                this.Title = this.Owner.Title;
            }

            // With no employee or no current shift the labels keep their XAML values.
            if (clientInterface.CurrentEmployee == null)
            {
                return;
            }

            Shift shift = clientInterface.CurrentEmployeeState.Shifts.CurrentShift;
            if (shift == null)
            {
                return;
            }

            System.DateTime now = System.DateTime.Now;
            // The shift start is converted to local time so that both lines use the same local
            // clock as DateTime.Now.
            System.DateTime startTimeLocal = shift.StartTime.ToLocalTime();
            this._shiftStarted.Text = Register.Resources.EditorCaptions.Started + startTimeLocal.ToShortDateString() + " " + startTimeLocal.ToShortTimeString();
            this._shiftEnded.Text = Register.Resources.EditorCaptions.Ended + now.ToShortDateString() + " " + now.ToShortTimeString();

            // No duration is derived from the shift times here; all three totals are fixed
            // strings.
            this._hoursRegular.Text = "0:00";
            this._hoursOvertime.Text = "0:00";
            this._hoursTotal.Text = "0:00";

            this._employeeName.Text = clientInterface.CurrentEmployee.FullName;
        }

        private void OnClockOutBtnClick(object sender, RoutedEventArgs e)
        {
            // Closes the modal dialog and makes ShowDialog return true.
            this.DialogResult = true;
        }
    }
}
