/*
 * Builds the keyboard's rows of buttons in code and routes every key to a few editing steps on the
 * target TextBox. Type inserts over the selection, and Backspace removes the selection or the
 * character before the caret. Type, Backspace, Clear and a new RegExRule each end by recomputing
 * whether Done is enabled; assigning TextBox or editing it otherwise does not. Shift is a plain
 * toggle read by the letter keys at press time, so it stays on until pressed again. Done and
 * Cancel get no handlers here; whoever shows the keyboard attaches them.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Pos.Windows.Constants;

namespace Pos.Windows
{
    /// <summary>
    /// On-screen keyboard that the lookup windows place under their text box: each key types into
    /// the TextBox it is pointed at; the windows hook DoneButton and CancelButton themselves. Done is
    /// enabled only while the text is empty or matches RegExRule.
    /// </summary>
    public class Keyboard : UserControl
    {
        /// <summary>
        /// Row letters are stored upper case; the letter keys lower them unless shift is on.
        /// </summary>
        private static readonly string[] Rows = { "1234567890", "QWERTYUIOP", "ASDFGHJKL@", "ZXCVBNM.-_" };
        /// <summary>
        /// Stays collapsed until ShowKeyboardShortcuts(true).
        /// </summary>
        private readonly StackPanel _shortcuts = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, Visibility = Visibility.Collapsed };
        private readonly Button _dotCom;
        private bool _isShift;
        private string _regExRule;

        public Keyboard()
        {
            var panel = new StackPanel();
            foreach (var key in new[] { "@", "#", "&", "_", "/" })
            {
                _shortcuts.Children.Add(CreateKey(key, () => Type(key)));
            }
            panel.Children.Add(_shortcuts);
            foreach (var row in Rows)
            {
                var line = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
                foreach (var key in row)
                {
                    var text = key.ToString();
                    // Shift is read at click time, so toggling it changes what existing keys type;
                    // digits and symbols are unchanged by either case.
                    line.Children.Add(CreateKey(text, () => Type(_isShift ? text : text.ToLowerInvariant())));
                }
                panel.Children.Add(line);
            }

            // Built with no action, so a click does nothing until the owning window subscribes to
            // Click.
            DoneButton = CreateKey(KeyboardKeyNames.DoneKey, null);
            CancelButton = CreateKey("Cancel", null);
            var last = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            last.Children.Add(CreateKey(KeyboardKeyNames.Shift, () => _isShift = !_isShift));
            last.Children.Add(CreateKey(KeyboardKeyNames.Space, () => Type(" ")));
            _dotCom = CreateKey(".com", () => Type(".com"));
            _dotCom.Visibility = Visibility.Collapsed;
            last.Children.Add(_dotCom);
            last.Children.Add(CreateKey(KeyboardKeyNames.BackspaceKey, Backspace));
            // Done is recomputed after clearing, and empty text always enables it.
            last.Children.Add(CreateKey(KeyboardKeyNames.ClearKey, () => { if (TextBox != null) TextBox.Clear(); UpdateDoneButton(); }));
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

        /// <summary>Upper case for the letters typed.</summary>
        public bool IsShift
        {
            get { return _isShift; }
            set { _isShift = value; }
        }

        public bool ShowDotComButton
        {
            get { return _dotCom.Visibility == Visibility.Visible; }
            set { _dotCom.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>A pattern the text must contain a match of; empty accepts any text.</summary>
        public string RegExRule
        {
            get { return _regExRule; }
            set
            {
                _regExRule = value;
                UpdateDoneButton();
            }
        }

        /// <summary>Keys are added at the end of the text instead of at the caret.</summary>
        public bool IgnoreCaretIndex { get; set; }

        /// <summary>Shows or hides the row of symbol keys (@ # &amp; _ /).</summary>
        public void ShowKeyboardShortcuts(bool show)
        {
            _shortcuts.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        private static Button CreateKey(string label, System.Action action)
        {
            // Focusable is false so pressing a key leaves keyboard focus, and with it the
            // selection, in the target text box.
            var button = new Button { Content = label, MinWidth = 48, MinHeight = 48, Margin = new Thickness(2), Focusable = false };
            if (action != null)
            {
                button.Click += (s, e) => action();
            }
            return button;
        }

        private void Type(string text)
        {
            // The whole key is refused when the text, less the selection it would replace, already
            // fills MaxLength; 0 means no limit. Example: MaxLength 5, text "abcde" with "cd"
            // selected counts as 3, so typing goes ahead.
            if (TextBox == null || (TextBox.MaxLength > 0 && TextBox.Text.Length - TextBox.SelectionLength >= TextBox.MaxLength))
            {
                return;
            }
            // Moving the selection to the end turns the insert into an append.
            if (IgnoreCaretIndex)
            {
                TextBox.SelectionStart = TextBox.Text.Length;
                TextBox.SelectionLength = 0;
            }
            var start = TextBox.SelectionStart;
            // Assigning SelectedText replaces the selection, or inserts at an empty one, and the
            // caret goes right after the new text. Example: "abcd" with the caret at 2, typing "x"
            // gives "abxcd" with the caret at 3.
            TextBox.SelectedText = text;
            TextBox.SelectionLength = 0;
            TextBox.SelectionStart = start + text.Length;
            UpdateDoneButton();
        }

        private void UpdateDoneButton()
        {
            var text = TextBox?.Text;
            // Done is enabled when no rule is set, the text is null or empty, or Regex.IsMatch
            // finds the pattern anywhere in it; Regex.IsMatch throws on an invalid pattern.
            DoneButton.IsEnabled = string.IsNullOrEmpty(_regExRule) || string.IsNullOrEmpty(text) || Regex.IsMatch(text, _regExRule);
        }

        private void Backspace()
        {
            if (TextBox == null || TextBox.Text.Length == 0)
            {
                return;
            }
            if (IgnoreCaretIndex)
            {
                TextBox.SelectionStart = TextBox.Text.Length;
                TextBox.SelectionLength = 0;
            }
            // A selection is deleted and the caret stays at its start; otherwise the character
            // before the caret goes. Example: "abcd" with the caret at 3 loses "c", giving "abd"
            // with the caret at 2; with the caret at 0 the length is 0 and nothing is removed.
            var start = TextBox.SelectionLength > 0 ? TextBox.SelectionStart : System.Math.Max(0, TextBox.SelectionStart - 1);
            var length = TextBox.SelectionLength > 0 ? TextBox.SelectionLength : (TextBox.SelectionStart > 0 ? 1 : 0);
            TextBox.Text = TextBox.Text.Remove(start, length);
            // The caret is put back where the deletion happened after the text is replaced.
            TextBox.SelectionStart = start;
            UpdateDoneButton();
        }
    }
}
