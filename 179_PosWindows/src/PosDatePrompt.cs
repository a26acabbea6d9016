/*
 * Builds a calendar dialog in code. The caller's blackout ranges are copied onto a new Calendar,
 * and the initial date is displayed and, if allowed, preselected. OK closes with true only while a
 * date is selected, and the result is read from the calendar after ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Pos.Windows
{
    /// <summary>
    /// Asks for one date on a calendar; dates in the blackout ranges can't be picked.
    /// </summary>
    public static class PosDatePrompt
    {
        /// <summary>
        /// Shows the prompt over the owner (the active POS window when null); the picked date, or
        /// null when cancelled.
        /// </summary>
        public static DateTime? Show(Window owner, string prompt, DateTime initialDate, IEnumerable<CalendarDateRange> blackoutDates)
        {
            var calendar = new Calendar { DisplayDate = initialDate };
            if (blackoutDates != null)
            {
                foreach (var range in blackoutDates)
                {
                    calendar.BlackoutDates.Add(new CalendarDateRange(range.Start, range.End));
                }
            }
            // A blacked-out initial date is still displayed but left unselected, so the user must
            // pick another before OK works.
            if (!calendar.BlackoutDates.Contains(initialDate))
            {
                calendar.SelectedDate = initialDate;
            }

            var window = new PosBaseWindow
            {
                Title = prompt,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                Owner = owner ?? Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>()
            };

            var ok = new Button { Content = "OK", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5), IsDefault = true };
            // Without a selected date OK leaves the dialog open.
            ok.Click += (s, e) => { if (calendar.SelectedDate.HasValue) window.DialogResult = true; };
            // IsCancel closes the dialog with a false result without any handler.
            var cancel = new Button { Content = "Cancel", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5), IsCancel = true };
            var buttons = new UniformGrid { Columns = 2 };
            buttons.Children.Add(cancel);
            buttons.Children.Add(ok);

            var layout = new StackPanel { Margin = new Thickness(10) };
            // The prompt appears both as the window title and as this heading.
            layout.Children.Add(new TextBlock { Text = prompt, FontSize = 20, TextWrapping = TextWrapping.Wrap, HorizontalAlignment = HorizontalAlignment.Center });
            layout.Children.Add(calendar);
            layout.Children.Add(buttons);
            window.Content = layout;

            // Cancel or closing the window yields null.
            return window.ShowDialog() == true ? calendar.SelectedDate : null;
        }
    }
}
