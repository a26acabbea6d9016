using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Syrator.Windows;

namespace Pos.Windows
{
    /// <summary>
    /// The screens' waits and prompts: a top-level "please wait" message, a wait that keeps the
    /// screen responsive while work runs on a worker thread, a prompt to the user and the window
    /// a dialog is owned by. Calls from other threads are handed to the UI thread.
    /// </summary>
    public static class WindowController
    {
        /// <summary>
        /// The window dialogs are shown over: the active POS window, else the last one opened.
        /// </summary>
        public static PosBaseWindow GetOwnerWindow()
        {
            return OnUiThread(() => WindowHelper.ActiveWindow<PosBaseWindow>());
        }

        public static void HideTopLevelMessage()
        {
            OnUiThread(() =>
            {
                ProgressBarWindow.Hide();
                return true;
            });
        }

        /// <summary>
        /// Runs the action on a worker thread while a wait window with the message is shown, and
        /// returns when the action has ended; an exception of the action is thrown here. With
        /// allowContinue the window offers a button that stops the wait, and the call returns
        /// while the action goes on.
        /// </summary>
        public static void PerformWaitAction(string message, Action action, bool allowContinue = true)
        {
            var task = Task.Run(action);
            var stopped = false;

            OnUiThread(() =>
            {
                if (!task.IsCompleted && !ProgressBarWindow.IsVisible())
                {
                    task.ContinueWith(t => ProgressBarWindow.Hide(), TaskScheduler.FromCurrentSynchronizationContext());
                    Func<bool> stopWaiting = null;
                    if (allowContinue)
                    {
                        stopWaiting = () => stopped = true;
                    }

                    ProgressBarWindow.ShowDialog(GetOwnerWindow(), message, stopWaiting);
                }

                return true;
            });

            if (stopped)
            {
                return;
            }

            // A wait window shown already by someone else leaves the dialog above out; the UI
            // thread then keeps processing messages until the action ends.
            var dispatcher = Application.Current?.Dispatcher;
            if (!task.IsCompleted && dispatcher != null && dispatcher.CheckAccess())
            {
                var frame = new DispatcherFrame();
                task.ContinueWith(t => frame.Continue = false, TaskScheduler.Default);
                Dispatcher.PushFrame(frame);
            }

            task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Shows the message to the user and waits for OK.
        /// </summary>
        public static void PromptUser(string message)
        {
            OnUiThread(() => PosClientMessageBox.Show(message));
        }

        /// <summary>
        /// Shows the "please wait" message without blocking; HideTopLevelMessage closes it.
        /// </summary>
        public static void ShowTopLevelMessage(string message)
        {
            ShowTopLevelMessage(message, ProgressBarWindow.ProgressBarWindowType.Horizontal);
        }

        public static void ShowTopLevelMessage(string message, ProgressBarWindow.ProgressBarWindowType type)
        {
            OnUiThread(() =>
            {
                ProgressBarWindow.Show(message, type);
                return true;
            });
        }

        private static T OnUiThread<T>(Func<T> func)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                return func();
            }

            return dispatcher.Invoke(func);
        }
    }
}
