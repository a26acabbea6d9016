using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Pos.Windows.Controls
{
    /// <summary>
    /// Modal dialog of the POS screens that offers one button per choice. Without the OK button a
    /// tap on a choice closes the dialog with that choice; with it, a tap selects and OK confirms.
    /// SelectedItem is the Tag of the chosen button. With AllowMultipleSelection a tap toggles a
    /// choice (while AreSelectionsValidDelegate accepts the selection) and OK confirms SelectedItems.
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

        public ButtonChooserDlg(Window owner)
            : this()
        {
            Owner = owner;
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
            Style = style;
        }

        public List<ButtonChoice> ButtonChoices { get; } = new List<ButtonChoice>();

        public ButtonChooser.ButtonDialogStyle Style { get; set; } = ButtonChooser.ButtonDialogStyle.OkCancel;

        public bool AllowMultipleSelection { get; set; }

        /// <summary>
        /// Asked with the choices that would be selected after a tap; false keeps the tap from
        /// taking effect.
        /// </summary>
        public System.Func<IEnumerable<ButtonChoice>, bool> AreSelectionsValidDelegate { get; set; }

        /// <summary>
        /// The choices are shown under the names of their groups (GroupName).
        /// </summary>
        public bool HasGroupDescription { get; set; }

        /// <summary>
        /// The Tags of the confirmed choices when several may be selected.
        /// </summary>
        public List<object> SelectedItems { get; } = new List<object>();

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
        /// <summary>
        /// A panel shown above the choices that narrows them through FilterChoices.
        /// </summary>
        public void SetFilterPanel(FrameworkElement filterPanel)
        {
            _filterPanel = filterPanel;
        }

        /// <summary>
        /// Shows only the choices the filter keeps.
        /// </summary>
        public void FilterChoices(System.Func<ButtonChoice, bool> keep)
        {
            foreach (var pair in _choiceButtons)
            {
                pair.Value.Visibility = keep(pair.Key) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private FrameworkElement _filterPanel;
        private readonly Dictionary<ButtonChoice, Button> _choiceButtons = new Dictionary<ButtonChoice, Button>();

        public new bool Show()
        {
            var confirmed = false;
            var choicesPanel = new StackPanel { Margin = new Thickness(10) };
            var choices = Style == ButtonChooser.ButtonDialogStyle.AlphaSort ? ButtonChoices.OrderBy(c => c.Label).ToList()
                : Style == ButtonChooser.ButtonDialogStyle.SelectedFirst ? ButtonChoices.OrderBy(c => !c.IsSelected).ToList()
                : ButtonChoices;
            var groups = HasGroupDescription ? choices.GroupBy(c => c.GroupName) : choices.GroupBy(c => (string)null);
            foreach (var group in groups)
            {
                if (!string.IsNullOrEmpty(group.Key))
                {
                    choicesPanel.Children.Add(new TextBlock { Text = group.Key, FontWeight = FontWeights.Bold, Margin = new Thickness(5) });
                }

                var groupPanel = new WrapPanel { MaxWidth = 800 };
                choicesPanel.Children.Add(groupPanel);
                foreach (var choice in group)
                {
                    groupPanel.Children.Add(CreateChoiceButton(choice, () =>
                    {
                        confirmed = true;
                        Close();
                    }));
                }
            }

            var content = new StackPanel();
            if (_filterPanel != null)
            {
                content.Children.Add(_filterPanel);
            }

            content.Children.Add(choicesPanel);
            if (ShowOKButton || AllowMultipleSelection || !SelectionRequired)
            {
                var commands = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(10) };
                if (ShowOKButton || AllowMultipleSelection)
                {
                    var ok = new Button { Content = "OK", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
                    ok.Click += (s, e) =>
                    {
                        if (SelectionRequired && SelectedItem == null && !ButtonChoices.Any(c => c.IsSelected))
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
            SelectedItems.Clear();
            if (!confirmed)
            {
                SelectedItem = null;
            }
            else if (AllowMultipleSelection)
            {
                SelectedItems.AddRange(ButtonChoices.Where(c => c.IsSelected).Select(c => c.Tag));
            }

            return confirmed;
        }

        private Button CreateChoiceButton(ButtonChoice choice, System.Action confirm)
        {
            var button = new Button
            {
                Content = choice.Label,
                MinWidth = 150,
                MinHeight = 70,
                Margin = new Thickness(5),
                IsEnabled = choice.IsEnabled && !choice.IsReadOnly
            };
            var current = choice;
            button.Click += (s, e) =>
            {
                if (AllowMultipleSelection)
                {
                    var selections = ButtonChoices.Where(c => c == current ? !c.IsSelected : c.IsSelected).ToList();
                    if (AreSelectionsValidDelegate == null || AreSelectionsValidDelegate(selections))
                    {
                        current.IsSelected = !current.IsSelected;
                        button.FontWeight = current.IsSelected ? FontWeights.Bold : FontWeights.Normal;
                    }

                    return;
                }

                ButtonChoices.ForEach(c => c.IsSelected = c == current);
                SelectedItem = current.Tag;
                if (!ShowOKButton)
                {
                    confirm();
                }
            };
            button.FontWeight = AllowMultipleSelection && choice.IsSelected ? FontWeights.Bold : FontWeights.Normal;
            _choiceButtons[choice] = button;
            return button;
        }
    }
}
