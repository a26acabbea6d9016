/*
 * Routes show and hide calls for the progress window to static ProgressBarWindow methods, so
 * callers can depend on an interface.
 */
using Pos.Windows.Interfaces;

namespace Pos.Windows.Service
{
    public class PosProgressBarService : IPosProgressBarService
    {
        public void Hide()
        {
            ProgressBarWindow.Hide();
        }

        public void Show(string message)
        {
            ProgressBarWindow.Show(message);
        }
    }
}
