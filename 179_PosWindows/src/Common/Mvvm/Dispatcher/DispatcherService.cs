using System;
using System.Windows;
using System.Windows.Threading;

namespace Pos.Common.Mvvm.Dispatcher
{
    /// <summary>
    /// Runs work on the UI thread: the application's dispatcher, or the dispatcher of the thread
    /// that first asked when no WPF application runs.
    /// </summary>
    public class DispatcherService
    {
        private static System.Windows.Threading.Dispatcher _fallback;

        public static System.Windows.Threading.Dispatcher GetDispatcher()
        {
            return Application.Current?.Dispatcher ?? (_fallback ?? (_fallback = System.Windows.Threading.Dispatcher.CurrentDispatcher));
        }

        public static void Invoke(Action action)
        {
            var dispatcher = GetDispatcher();
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }

        public static DispatcherOperation BeginInvoke(Action action)
        {
            return GetDispatcher().BeginInvoke(action);
        }

        public static DispatcherOperation BeginInvoke(Delegate method, params object[] args)
        {
            return GetDispatcher().BeginInvoke(method, args);
        }
    }
}
