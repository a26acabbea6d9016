using System;

namespace Pos.Windows.Common
{
    /// <summary>
    /// WindowController's wait dialog as the plug-ins take it, so a test can hand in its own.
    /// </summary>
    public interface IWindowControllerWrapper
    {
        void PerformWaitAction(string message, Action action);

        T PerformWaitAction<T>(string message, Func<T> func);
    }
}
