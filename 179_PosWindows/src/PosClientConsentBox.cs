/*
 * Builds a modal tool window in code over the active POS window. The notice sits in a scroll
 * viewer capped at 400 pixels high, with a confirm and a deny button beneath it. Each button
 * records its result in a local captured by its click handler and closes the window. Show reads
 * that local once ShowDialog returns.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pos.Windows
{
    /// <summary>
    /// Modal consent prompt of the POS screens: a scrollable notice with a confirm and a deny
    /// button. Confirm returns Yes, deny (or closing the box) returns No.
    /// </summary>
    public static class PosClientConsentBox
    {
        /// <summary>
        /// With displayButtonsOnScrollAtBottom the buttons appear only once the notice has been
        /// scrolled to its end.
        /// </summary>
        public static MessageBoxResult Show(string message, string confirmLabelText, string denyLabelText, bool displayButtonsOnScrollAtBottom = false)
        {
            // Starts as No, so closing the window any other way counts as a denial.
            var result = MessageBoxResult.No;
            var window = new PosBaseWindow
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                WindowStyle = WindowStyle.ToolWindow,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                Owner = Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>()
            };

            var scroller = new ScrollViewer
            {
                MaxHeight = 400,
                Width = 600,
                Margin = new Thickness(20),
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap }
            };

            var buttonPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(10) };
            foreach (var choice in new[] { new { Label = confirmLabelText, Result = MessageBoxResult.Yes }, new { Label = denyLabelText, Result = MessageBoxResult.No } })
            {
                var button = new Button { Content = choice.Label, MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
                // Copied to a local on each pass so each handler returns its own choice.
                var choiceResult = choice.Result;
                button.Click += (s, e) =>
                {
                    result = choiceResult;
                    window.Close();
                };
                buttonPanel.Children.Add(button);
            }

            if (displayButtonsOnScrollAtBottom)
            {
                // Hidden rather than Collapsed keeps the buttons' space, so the window doesn't
                // resize when they appear.
                buttonPanel.Visibility = Visibility.Hidden;
                scroller.ScrollChanged += (s, e) =>
                {
                    // Reveals the buttons once the viewer reaches the end; they stay visible if it
                    // is scrolled back up. A notice that fits has ScrollableHeight 0, so any
                    // ScrollChanged reveals them.
                    if (scroller.VerticalOffset >= scroller.ScrollableHeight)
                    {
                        buttonPanel.Visibility = Visibility.Visible;
                    }
                };
            }

            var content = new StackPanel();
            content.Children.Add(scroller);
            content.Children.Add(buttonPanel);
            window.Content = content;
            window.ShowDialog();
            return result;
        }
    }
}
