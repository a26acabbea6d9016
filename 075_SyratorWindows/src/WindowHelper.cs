using System.Linq;
using System.Windows;

namespace Syrator.Windows
{
    /// <summary>
    /// Finds the application's windows, so a dialog can be given its owner.
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// The active open window of type T; else the last one opened; null when none is open.
        /// </summary>
        public static T ActiveWindow<T>() where T : Window
        {
            var windows = Application.Current?.Windows.OfType<T>().ToList();
            if (windows == null || windows.Count == 0)
            {
                return null;
            }

            return windows.FirstOrDefault(w => w.IsActive) ?? windows.Last();
        }
    }
}
