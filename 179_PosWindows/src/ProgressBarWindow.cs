using System;
using System.Windows;
using System.Windows.Controls;

namespace Pos.Windows
{
    /// <summary>
    /// The "please wait" window shown while the terminal waits on a device or a long task. One is
    /// shown at a time; the code that started the wait closes it with Hide.
    /// </summary>
    public class ProgressBarWindow : PosBaseWindow
    {
        private static ProgressBarWindow _current;

        private readonly TextBlock _message = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(10) };
        private readonly Func<bool> _cancelCallback;

        public enum ProgressBarWindowType
        {
            Horizontal,
            Progressive,
            HardwareDevice,
            PaymentDevice,
        }

        private ProgressBarWindow(string message, Func<bool> cancelCallback, bool keepOnTop, ProgressBarWindowType type)
        {
            _cancelCallback = cancelCallback;
            Type = type;
            Topmost = keepOnTop;
            WindowStyle = WindowStyle.None;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
            MinWidth = 300;
            _message.Text = message;

            var panel = new StackPanel();
            panel.Children.Add(_message);
            panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 20, Margin = new Thickness(10) });
            if (cancelCallback != null)
            {
                var cancel = new Button { Content = "Cancel", Margin = new Thickness(10) };
                cancel.Click += (sender, e) => OnCancel();
                panel.Children.Add(cancel);
            }

            Content = panel;
        }

        public ProgressBarWindowType Type { get; }

        /// <summary>
        /// Whether a progress window is on screen.
        /// </summary>
        public static new bool IsVisible()
        {
            return _current != null && ((UIElement)_current).IsVisible;
        }

        /// <summary>
        /// Shows the window without waiting; a window already shown takes the new message.
        /// </summary>
        public static void Show(string message)
        {
            Show(message, ProgressBarWindowType.Horizontal);
        }

        /// <summary>
        /// Shows the window for a type of wait without waiting; a window already shown takes the
        /// new message.
        /// </summary>
        public static void Show(string message, ProgressBarWindowType type)
        {
            if (_current != null)
            {
                _current._message.Text = message;
                return;
            }

            _current = new ProgressBarWindow(message, null, false, type);
            _current.Closed += (sender, e) => Forget((ProgressBarWindow)sender);
            ((Window)_current).Show();
        }

        /// <summary>
        /// Shows the window over its owner and returns when Hide closes it (or the cancel callback
        /// says the wait is over). A window already shown takes the new message instead.
        /// </summary>
        public static void ShowDialog(Window owner, string message, Func<bool> cancelCallback = null, bool keepOnTop = false, ProgressBarWindowType type = ProgressBarWindowType.Horizontal)
        {
            if (_current != null)
            {
                _current._message.Text = message;
                return;
            }

            var window = new ProgressBarWindow(message, cancelCallback, keepOnTop, type);
            if (owner != null && owner.IsLoaded)
            {
                window.Owner = owner;
            }

            _current = window;
            window.Closed += (sender, e) => Forget((ProgressBarWindow)sender);
            window.ShowDialog();
        }

        /// <summary>
        /// Closes the window shown, whatever its type.
        /// </summary>
        public static new void Hide()
        {
            _current?.Close();
        }

        /// <summary>
        /// Closes the window shown if it was shown for this type of wait.
        /// </summary>
        public static void Hide(ProgressBarWindowType type)
        {
            if (_current != null && _current.Type == type)
            {
                _current.Close();
            }
        }

        private static void Forget(ProgressBarWindow window)
        {
            if (_current == window)
            {
                _current = null;
            }
        }

        private void OnCancel()
        {
            if (_cancelCallback())
            {
                Close();
            }
        }
    }
}
