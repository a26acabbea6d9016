/*
 * Every Show overload funnels into the full one, filling in no owner, no icon, font size 0 and no
 * caption overrides. That method builds a modal tool window in code and turns the button set into
 * an ordered list of results, one button each. The clicked result goes into a captured local that
 * is read after ShowDialog returns. A DispatcherTimer closes the window on timeout. The static
 * initialization flag and owner override apply to every box shown from then on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Pos.Windows.Enums;

namespace Pos.Windows
{
    /// <summary>
    /// The POS screens' message box: a modal PosBaseWindow with the message and its buttons, owned
    /// by the active POS window, that closes itself after timeout seconds when one is given.
    /// </summary>
    public static class PosClientMessageBox
    {
        /// <summary>
        /// Each name is parsed into MessageBoxButtonType by name, so it must exist there as well.
        /// </summary>
        public enum MessageButtons
        {
            OK,
            OKCancel,
            YesNo,
            YesNoCancel
        }

        public enum ReturnValueType
        {
            MessageBoxResult
        }

        /// <summary>
        /// Static and shared by all boxes until changed through SetRegisterInitializationFlag.
        /// </summary>
        private static bool _registerInitializing;

        /// <summary>
        /// When set, chooses the owner of the next boxes in place of the active POS window.
        /// </summary>
        public static Func<Window> GetOwnerOverride { get; set; }

        /// <summary>
        /// While the register initializes no POS window may be shown yet: boxes are shown on top
        /// with no owner.
        /// </summary>
        public static void SetRegisterInitializationFlag(bool flag)
        {
            _registerInitializing = flag;
        }

        public static MessageBoxResult Show(string message, int timeout = 0)
        {
            return Show(null, message, MessageBoxButtonType.OK, MessageBoxIconType.None, 0, null, timeout);
        }

        public static MessageBoxResult Show(string message, MessageButtons buttons)
        {
            // Enum.Parse maps by name: MessageButtons.YesNo becomes MessageBoxButtonType.YesNo. A
            // name missing there throws ArgumentException.
            return Show(null, message, (MessageBoxButtonType)Enum.Parse(typeof(MessageBoxButtonType), buttons.ToString()), MessageBoxIconType.None, 0, null, 0);
        }

        public static MessageBoxResult Show(string message, MessageBoxButton buttons)
        {
            // The same mapping for WPF's MessageBoxButton, whose names are used as they are.
            return Show(null, message, (MessageBoxButtonType)Enum.Parse(typeof(MessageBoxButtonType), buttons.ToString()), MessageBoxIconType.None, 0, null, 0);
        }

        public static MessageBoxResult Show(string message, MessageBoxIconType icon, int timeout = 0)
        {
            return Show(null, message, MessageBoxButtonType.OK, icon, 0, null, timeout);
        }

        public static MessageBoxResult Show(string message, MessageBoxButtonType buttons, int timeout = 0, ReturnValueType returnValueType = ReturnValueType.MessageBoxResult)
        {
            return Show(null, message, buttons, MessageBoxIconType.None, 0, null, timeout);
        }

        public static MessageBoxResult Show(string message, MessageBoxButtonType buttons, MessageBoxIconType icon, int timeout = 0)
        {
            return Show(null, message, buttons, icon, 0, null, timeout);
        }

        public static MessageBoxResult Show(string message, MessageBoxButtonType buttons, List<string> captionOverrides, int timeout = 0)
        {
            return Show(null, message, buttons, MessageBoxIconType.None, 0, captionOverrides, timeout);
        }

        public static MessageBoxResult Show(string message, MessageBoxButtonType buttons, MessageBoxIconType icon, double fontSize, List<string> captionOverrides = null, int timeout = 0)
        {
            return Show(null, message, buttons, icon, fontSize, captionOverrides, timeout);
        }

        public static MessageBoxResult Show(PosBaseWindow owner, string message, int timeout = 0)
        {
            return Show(owner, message, MessageBoxButtonType.OK, MessageBoxIconType.None, 0, null, timeout);
        }

        public static MessageBoxResult Show(PosBaseWindow owner, string message, MessageBoxButtonType buttons, int timeout = 0)
        {
            return Show(owner, message, buttons, MessageBoxIconType.None, 0, null, timeout);
        }

        public static MessageBoxResult Show(PosBaseWindow owner, string message, MessageBoxButtonType buttons, MessageBoxIconType icon, int timeout = 0)
        {
            return Show(owner, message, buttons, icon, 0, null, timeout);
        }

        /// <summary>
        /// Shows the box and waits for a button; captionOverrides replace the buttons' captions in
        /// order. A box that times out returns MessageBoxResult.None.
        /// </summary>
        public static MessageBoxResult Show(PosBaseWindow owner, string message, MessageBoxButtonType buttons, MessageBoxIconType icon, double fontSize, List<string> captionOverrides, int timeout = 0)
        {
            var result = MessageBoxResult.None;
            var window = new PosBaseWindow
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                WindowStyle = WindowStyle.ToolWindow,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                Title = icon == MessageBoxIconType.None ? string.Empty : icon.ToString(),
                Topmost = _registerInitializing
            };
            if (!_registerInitializing)
            {
                // The owner is the explicit one, then GetOwnerOverride's window, then the active
                // POS window; a null falls through to the next.
                window.Owner = (Window)owner ?? GetOwnerOverride?.Invoke() ?? Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();
            }

            var text = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 600, Margin = new Thickness(20) };
            // A font size of 0 or less keeps the default.
            if (fontSize > 0)
            {
                text.FontSize = fontSize;
            }

            var buttonPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(10) };
            var results = ResultsOf(buttons);
            for (int i = 0; i < results.Length; i++)
            {
                var buttonResult = results[i];
                var button = new Button
                {
                    Content = captionOverrides != null && i < captionOverrides.Count ? captionOverrides[i] : buttonResult.ToString(),
                    MinWidth = 100,
                    MinHeight = 50,
                    Margin = new Thickness(5)
                };
                button.Click += (s, e) =>
                {
                    // buttonResult is a copy made on each pass, so each button reports its own
                    // result.
                    result = buttonResult;
                    window.Close();
                };
                buttonPanel.Children.Add(button);
            }

            var content = new StackPanel();
            content.Children.Add(text);
            content.Children.Add(buttonPanel);
            window.Content = content;

            if (timeout > 0)
            {
                // The timer ticks on the UI thread, which ShowDialog keeps pumping, so it can
                // close the modal window; timeout is in seconds.
                var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(timeout) };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    window.Close();
                };
                // Stopping the timer on Closed means a box closed by a button is not closed again
                // by a later tick.
                window.Closed += (s, e) => timer.Stop();
                timer.Start();
            }

            window.ShowDialog();
            // Stays None when the timer or the window's close box closed it.
            return result;
        }

        public static MessageBoxResult ShowException(string message)
        {
            // One OK button under the title "Error".
            return Show(message, MessageBoxIconType.Error);
        }

        private static MessageBoxResult[] ResultsOf(MessageBoxButtonType buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtonType.Cancel:
                    return new[] { MessageBoxResult.Cancel };
                case MessageBoxButtonType.OKCancel:
                    return new[] { MessageBoxResult.OK, MessageBoxResult.Cancel };
                case MessageBoxButtonType.YesNo:
                    return new[] { MessageBoxResult.Yes, MessageBoxResult.No };
                case MessageBoxButtonType.YesNoCancel:
                    return new[] { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel };
                // Covers OK and any value not listed.
                default:
                    return new[] { MessageBoxResult.OK };
            }
        }
    }
}
