using System.Windows;
using System.Windows.Controls;
using Pos.Windows.Constants;

namespace Pos.Windows
{
    /// <summary>
    /// On-screen keyboard that the lookup windows place under their text box: each key types into
    /// the TextBox it is pointed at; the windows hook DoneButton and CancelButton themselves.
    /// </summary>
    public class Keyboard : UserControl
    {
        private static readonly string[] Rows = { "1234567890", "QWERTYUIOP", "ASDFGHJKL@", "ZXCVBNM.-_" };
        private bool _isShift;

        public Keyboard()
        {
            var panel = new StackPanel();
            foreach (var row in Rows)
            {
                var line = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
                foreach (var key in row)
                {
                    var text = key.ToString();
                    line.Children.Add(CreateKey(text, () => Type(_isShift ? text : text.ToLowerInvariant())));
                }
                panel.Children.Add(line);
            }

            DoneButton = CreateKey(KeyboardKeyNames.DoneKey, null);
            CancelButton = CreateKey("Cancel", null);
            var last = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            last.Children.Add(CreateKey(KeyboardKeyNames.Shift, () => _isShift = !_isShift));
            last.Children.Add(CreateKey(KeyboardKeyNames.Space, () => Type(" ")));
            last.Children.Add(CreateKey(KeyboardKeyNames.BackspaceKey, Backspace));
            last.Children.Add(CreateKey(KeyboardKeyNames.ClearKey, () => { if (TextBox != null) TextBox.Clear(); }));
            last.Children.Add(CancelButton);
            last.Children.Add(DoneButton);
            panel.Children.Add(last);
            Content = panel;
        }

        public Button CancelButton { get; }

        public Button DoneButton { get; }

        /// <summary>
        /// The text box the keys type into; null types nowhere.
        /// </summary>
        public TextBox TextBox { get; set; }

        private static Button CreateKey(string label, System.Action action)
        {
            var button = new Button { Content = label, MinWidth = 48, MinHeight = 48, Margin = new Thickness(2), Focusable = false };
            if (action != null)
            {
                button.Click += (s, e) => action();
            }
            return button;
        }

        private void Type(string text)
        {
            if (TextBox == null || (TextBox.MaxLength > 0 && TextBox.Text.Length - TextBox.SelectionLength >= TextBox.MaxLength))
            {
                return;
            }
            var start = TextBox.SelectionStart;
            TextBox.SelectedText = text;
            TextBox.SelectionLength = 0;
            TextBox.SelectionStart = start + text.Length;
        }

        private void Backspace()
        {
            if (TextBox == null || TextBox.Text.Length == 0)
            {
                return;
            }
            var start = TextBox.SelectionLength > 0 ? TextBox.SelectionStart : System.Math.Max(0, TextBox.SelectionStart - 1);
            var length = TextBox.SelectionLength > 0 ? TextBox.SelectionLength : (TextBox.SelectionStart > 0 ? 1 : 0);
            TextBox.Text = TextBox.Text.Remove(start, length);
            TextBox.SelectionStart = start;
        }
    }
}
