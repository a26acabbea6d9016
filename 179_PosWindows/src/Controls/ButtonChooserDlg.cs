using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Pos.Windows.Controls
{
    /// <summary>
    /// Modal dialog of the POS screens that offers one button per choice. Without the OK button a
    /// tap on a choice closes the dialog with that choice; with it, a tap selects and OK confirms.
    /// SelectedItem is the Tag of the chosen button. With AllowMultipleSelection a tap toggles a
    /// choice and SelectedItems holds the Tags of all selected choices once OK is pressed.
    /// </summary>
    public class ButtonChooserDlg : PosBaseWindow
    {
        public ButtonChooserDlg()
        {
            ShowOKButton = true;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            WindowStyle = WindowStyle.ToolWindow;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
        }

        public ButtonChooserDlg(string title, IEnumerable<ButtonChoice> buttonChoices)
            : this()
        {
            Title = title;
            ButtonChoices.AddRange(buttonChoices);
        }

        public ButtonChooserDlg(string title, ButtonChooser.ButtonDialogStyle style, IEnumerable<ButtonChoice> buttonChoices)
            : this(title, buttonChoices)
        {
            _style = style;
        }

        private readonly ButtonChooser.ButtonDialogStyle _style = ButtonChooser.ButtonDialogStyle.Catalog;

        public bool AllowMultipleSelection { get; set; }

        /// <summary>
        /// Asked with the selected choices when OK is pressed; false keeps the dialog open.
        /// </summary>
        public Func<IEnumerable<ButtonChoice>, bool> AreSelectionsValidDelegate { get; set; }

        public List<object> SelectedItems { get; private set; } = new List<object>();

        public List<ButtonChoice> ButtonChoices { get; } = new List<ButtonChoice>();

        public object SelectedItem { get; private set; }

        /// <summary>
        /// When set, the dialog offers no Cancel and OK needs a choice.
        /// </summary>
        public bool SelectionRequired { get; set; }

        public bool ShowOKButton { get; set; }

        /// <summary>
        /// Shows the dialog and waits; true when a choice was made (or OK pressed without one when
        /// none is required).
        /// </summary>
        public new bool Show()
        {
            var confirmed = false;
            var choicesPanel = new WrapPanel { MaxWidth = 800, Margin = new Thickness(10) };
            var choices = _style == ButtonChooser.ButtonDialogStyle.SelectedFirst ? ButtonChoices.OrderBy(c => !c.IsSelected)
                : _style == ButtonChooser.ButtonDialogStyle.AlphaSort ? ButtonChoices.OrderBy(c => c.Label)
                : ButtonChoices.AsEnumerable();
            foreach (var choice in choices.ToList())
            {
                ButtonBase button = AllowMultipleSelection ? new ToggleButton { IsChecked = choice.IsSelected } : (ButtonBase)new Button();
                button.Content = choice.Label;
                button.MinWidth = 150;
                button.MinHeight = 70;
                button.Margin = new Thickness(5);
                button.IsEnabled = choice.IsEnabled && !choice.IsReadOnly;
                var current = choice;
                button.Click += (s, e) =>
                {
                    if (AllowMultipleSelection)
                    {
                        current.IsSelected = ((ToggleButton)button).IsChecked == true;
                        return;
                    }

                    ButtonChoices.ForEach(c => c.IsSelected = c == current);
                    SelectedItem = current.Tag;
                    if (!ShowOKButton)
                    {
                        confirmed = true;
                        Close();
                    }
                };
                choicesPanel.Children.Add(button);
            }

            var content = new StackPanel();
            content.Children.Add(choicesPanel);
            if (ShowOKButton || !SelectionRequired)
            {
                var commands = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(10) };
                if (ShowOKButton)
                {
                    var ok = new Button { Content = "OK", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
                    ok.Click += (s, e) =>
                    {
                        var selections = ButtonChoices.Where(c => c.IsSelected).ToList();
                        if (SelectionRequired && (AllowMultipleSelection ? selections.Count == 0 : SelectedItem == null))
                        {
                            return;
                        }

                        if (AreSelectionsValidDelegate != null && !AreSelectionsValidDelegate(selections))
                        {
                            return;
                        }

                        confirmed = true;
                        Close();
                    };
                    commands.Children.Add(ok);
                }

                if (!SelectionRequired)
                {
                    var cancel = new Button { Content = "Cancel", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
                    cancel.Click += (s, e) => Close();
                    commands.Children.Add(cancel);
                }

                content.Children.Add(commands);
            }

            var preselected = ButtonChoices.FirstOrDefault(c => c.IsSelected);
            SelectedItem = preselected?.Tag;
            Content = content;
            if (Owner == null)
            {
                Owner = Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();
            }

            ShowDialog();
            if (!confirmed)
            {
                SelectedItem = null;
            }

            SelectedItems = confirmed ? ButtonChoices.Where(c => c.IsSelected).Select(c => c.Tag).ToList() : new List<object>();

            return confirmed;
        }
    }
}
