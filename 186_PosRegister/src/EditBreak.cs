/*
 * Dialog, built in code, that edits one break's type, start and end in three controls. The caller
 * sets BreakTypes, CurrentShift and CurrentBreak before showing it. Show fills the controls on
 * Loaded, and Save validates the input, creates or updates CurrentBreak and closes with a true
 * result. Cancel closes with false and leaves CurrentBreak untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Pos.Register.Resources;
using Pos.State.Labor;
using Pos.Windows;

namespace Pos.Register
{
    /// <summary>
    /// Adds a break to a shift (CurrentBreak null) or edits one (a copy in CurrentBreak): its type
    /// from BreakTypes and its start and end time. OK closes with the break in CurrentBreak and
    /// IsDirty telling whether anything changed.
    /// </summary>
    public class EditBreak : PosBaseWindow
    {
        private readonly ComboBox _breakTypes = new ComboBox { DisplayMemberPath = "Name", Margin = new Thickness(5) };
        private readonly TextBox _startTime = new TextBox { Margin = new Thickness(5) };
        private readonly TextBox _endTime = new TextBox { Margin = new Thickness(5) };

        /// <summary>
        /// Read when the window loads, so it must be set before the dialog is shown.
        /// </summary>
        public List<ShiftBreakType> BreakTypes { get; set; }

        public Break CurrentBreak { get; set; }

        /// <summary>
        /// Used only when adding a break: its Id and its break count build the new break.
        /// </summary>
        public Shift CurrentShift { get; set; }

        public bool IsDirty { get; private set; }

        public EditBreak()
        {
            Title = EditorCaptions.BreakType;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var ok = new Button { Content = EditorCaptions.OK, MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
            ok.Click += (sender, e) => Save();
            var cancel = new Button { Content = EditorCaptions.Cancel, MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
            cancel.Click += (sender, e) => DialogResult = false;
            var commands = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            commands.Children.Add(ok);
            commands.Children.Add(cancel);

            var content = new StackPanel { Margin = new Thickness(10), MinWidth = 300 };
            content.Children.Add(_breakTypes);
            content.Children.Add(_startTime);
            content.Children.Add(_endTime);
            content.Children.Add(commands);
            Content = content;
            Loaded += (sender, e) => Show(CurrentBreak);
        }

        private void Show(Break shiftBreak)
        {
            _breakTypes.ItemsSource = BreakTypes;
            // Picks the type matching the break's TypeId, or else the first type: with types 1 and
            // 2 and a break of type 3, type 1 is selected.
            _breakTypes.SelectedItem = BreakTypes?.FirstOrDefault(t => t.Id == shiftBreak?.TypeId) ?? BreakTypes?.FirstOrDefault();
            // The g format shows the short date and time without seconds, and a new break starts
            // at the current time.
            _startTime.Text = (shiftBreak?.StartTime ?? DateTime.Now).ToString("g");
            // An end of DateTime.MinValue marks a break with no end and shows as an empty box.
            _endTime.Text = shiftBreak == null || shiftBreak.EndTime == DateTime.MinValue ? string.Empty : shiftBreak.EndTime.ToString("g");
        }

        private void Save()
        {
            var breakType = _breakTypes.SelectedItem as ShiftBreakType;
            // A missing type or an unreadable start keeps the dialog open after the message.
            if (breakType == null || !DateTime.TryParse(_startTime.Text, out var startTime))
            {
                PosClientMessageBox.Show(UserMessages.NotValidAmount);
                return;
            }

            // An empty end box saves DateTime.MinValue, the same no-end marker that Show reads.
            var endTime = DateTime.MinValue;
            if (_endTime.Text.Length > 0 && !DateTime.TryParse(_endTime.Text, out endTime))
            {
                PosClientMessageBox.Show(UserMessages.NotValidAmount);
                return;
            }

            if (CurrentBreak == null)
            {
                // New breaks are numbered after the existing ones, so a shift with 2 breaks gives
                // 3. The break is not added to CurrentShift.Breaks here.
                CurrentBreak = new Break(CurrentShift.Id, (byte)(CurrentShift.Breaks.Count + 1), startTime, endTime, breakType.Id, breakType.Paid);
                IsDirty = true;
            }
            else
            {
                // Compared before overwriting; Paid isn't compared because it follows the type.
                IsDirty = CurrentBreak.TypeId != breakType.Id || CurrentBreak.StartTime != startTime || CurrentBreak.EndTime != endTime;
                CurrentBreak.TypeId = breakType.Id;
                CurrentBreak.Paid = breakType.Paid;
                CurrentBreak.StartTime = startTime;
                CurrentBreak.EndTime = endTime;
            }

            DialogResult = true;
        }
    }
}
