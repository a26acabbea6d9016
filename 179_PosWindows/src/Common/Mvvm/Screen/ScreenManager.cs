using System.Windows;
using System.Windows.Interop;

namespace Pos.Common.Mvvm.Screen
{
    /// <summary>
    /// Finds the screen a window is shown on.
    /// </summary>
    public class ScreenManager
    {
        /// <summary>
        /// The screen of the application's main window; the primary screen when there is none.
        /// Call it on the dispatcher thread.
        /// </summary>
        public ScreenWrapper GetScreenWrapperByMainWindow()
        {
            var mainWindow = Application.Current?.MainWindow;
            var screen = mainWindow == null
                ? System.Windows.Forms.Screen.PrimaryScreen
                : System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(mainWindow).Handle);
            return new ScreenWrapper(screen);
        }
    }
}
