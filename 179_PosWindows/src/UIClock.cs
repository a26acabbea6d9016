/*
 * Renders a PanelClock as bordered text placed on the panel canvas at the source's left and top,
 * with the source's size. A one-second timer refreshes the text while the control is loaded.
 * Loaded shows the time at once and starts the timer, and Unloaded stops it. The text format
 * follows ClockType.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Syrator.Windows;

namespace Pos.Windows
{
    /// <summary>
    /// A panel's clock: the time of day as text, in the PanelClock's colours, font and border,
    /// updated every second while the control is loaded. The analog type is shown as text too.
    /// </summary>
    public class UIClock : BaseUserControl, IUIControl
    {
        private readonly TextBlock _text = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        /// <summary>
        /// DispatcherTimer ticks on the UI thread, so ShowTime can set the TextBlock directly.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        public UIClock(PanelClock sourceControl)
        {
            SourceControl = sourceControl;
            Width = sourceControl.Width;
            Height = sourceControl.Height;
            SetValue(Canvas.LeftProperty, (double)sourceControl.Left);
            SetValue(Canvas.TopProperty, (double)sourceControl.Top);

            _text.Foreground = sourceControl.TextColor.ToColor().ConvertToBrush();
            // Without a font, the text block keeps its inherited font family and size.
            if (sourceControl.Font != null)
            {
                _text.FontFamily = new FontFamily(sourceControl.Font.Name);
                _text.FontSize = sourceControl.Font.Size;
            }

            // Any border type other than None draws a border one unit thick on every side.
            Content = new Border
            {
                Background = sourceControl.BackgroundColor.ToColor().ConvertToBrush(),
                BorderBrush = sourceControl.BorderColor.ToColor().ConvertToBrush(),
                BorderThickness = new Thickness(sourceControl.BorderType == BorderType.None ? 0 : 1),
                Child = _text
            };

            _timer.Tick += (sender, e) => ShowTime();
            // Showing the time before starting the timer fills the clock at once, instead of after
            // the first one-second tick.
            Loaded += (sender, e) => { ShowTime(); _timer.Start(); };
            Unloaded += (sender, e) => _timer.Stop();
        }

        public UIPanel ParentPanel { get; set; }

        public PanelClock SourceControl { get; }

        private void ShowTime()
        {
            var now = DateTime.Now;
            switch (SourceControl.ClockType)
            {
                case ClockType.AmPm:
                    // For example, 14:05 shows as "2:05 PM" in an English culture, and the hour
                    // has no leading zero.
                    _text.Text = now.ToString("h:mm tt");
                    break;
                case ClockType.TwentyFourHour:
                    // For example, 9:05 shows as "09:05".
                    _text.Text = now.ToString("HH:mm");
                    break;
                default:
                    // Every other type, analog included, uses the culture's long time pattern.
                    _text.Text = now.ToLongTimeString();
                    break;
            }
        }
    }
}
