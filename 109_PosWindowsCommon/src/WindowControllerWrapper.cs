using System;

namespace Pos.Windows.Common
{
    /// <summary>
    /// Runs the action under WindowController's wait dialog showing the message.
    /// </summary>
    public class WindowControllerWrapper : IWindowControllerWrapper
    {
        public void PerformWaitAction(string message, Action action)
        {
            WindowController.PerformWaitAction(message, action);
        }

        public T PerformWaitAction<T>(string message, Func<T> func)
        {
            var result = default(T);
            WindowController.PerformWaitAction(message, () => { result = func(); });
            return result;
        }
    }
}
