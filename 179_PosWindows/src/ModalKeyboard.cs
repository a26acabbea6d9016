/*
 * Runs a self-contained keyboard dialog. The constructor builds the keys, and each key edits a
 * private TextBox through Type, Backspace or the Text setter. Show copies the display options set
 * beforehand onto the controls, picks an owner and blocks in ShowDialog. Accept is the only path
 * to a true result; Cancel and closing the window give false. Scanner and card-reader callbacks
 * are moved onto the window's thread before typing. TextChanged forwards the text box's own
 * notifications, so subscribers see programmatic changes as well as keystrokes.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Syrator.Windows;

namespace Pos.Windows
{
    /// <summary>
    /// Modal on-screen keyboard editing one line of text. OK closes it with true unless a required
    /// text is empty (TextRequiredMessage) or the text doesn't match RegExRule (ErrorMessage).
    /// A scanned barcode or a swiped card's track 1 is typed in as text.
    /// </summary>
    public class ModalKeyboard : PosBaseWindow
    {
        private readonly TextBox _textBox = new TextBox { FontSize = 24, Margin = new Thickness(5) };
        private readonly ContentControl _title = new ContentControl { HorizontalAlignment = HorizontalAlignment.Center, FontSize = 22 };
        private readonly UniformGrid _shortcuts = new UniformGrid { Rows = 1 };
        private readonly Button _dotCom = new Button { Content = ".com", MinHeight = 50 };
        private readonly Button _shift = new Button { Content = "Shift", MinHeight = 50 };
        private readonly UniformGrid _letters = new UniformGrid { Columns = 10 };
        private bool _isShift;

        public ModalKeyboard()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;

            _textBox.TextChanged += (s, e) => TextChanged?.Invoke(s, e);

            // The forty characters fill the ten-column grid as four rows. Letter keys live in
            // _letters so IsShift can recase their captions.
            foreach (var key in "1234567890qwertyuiopasdfghjkl'zxcvbnm,.-")
            {
                var button = new Button { Content = key.ToString(), MinWidth = 60, MinHeight = 50 };
                button.Click += (s, e) =>
                {
                    // Types the caption as currently shown, so the shifted case comes from the
                    // button itself. Shift is one-shot: it turns off after a letter but stays on
                    // after a digit or punctuation.
                    Type((string)((Button)s).Content);
                    if (IsShift && char.IsLetter(key))
                    {
                        IsShift = false;
                    }
                };
                _letters.Children.Add(button);
            }
            foreach (var key in new[] { "@", "#", "&", "_", "/" })
            {
                var button = new Button { Content = key, MinHeight = 50 };
                button.Click += (s, e) => Type(key);
                _shortcuts.Children.Add(button);
            }
            _dotCom.Click += (s, e) => Type(".com");
            _shift.Click += (s, e) => IsShift = !IsShift;
            var space = new Button { Content = "Space", MinHeight = 50 };
            space.Click += (s, e) => Type(" ");
            var back = new Button { Content = "Back", MinHeight = 50 };
            back.Click += (s, e) => Backspace();
            var clear = new Button { Content = "Clear", MinHeight = 50 };
            // Goes through the Text setter, which also moves the caret to the end.
            clear.Click += (s, e) => Text = string.Empty;
            var ok = new Button { Content = "OK", MinHeight = 50, IsDefault = true };
            ok.Click += (s, e) => Accept();
            // IsCancel closes the dialog with a false result without any handler.
            var cancel = new Button { Content = "Cancel", MinHeight = 50, IsCancel = true };

            var commands = new UniformGrid { Rows = 1 };
            foreach (var button in new[] { _shift, space, _dotCom, back, clear, cancel, ok })
            {
                commands.Children.Add(button);
            }

            var layout = new StackPanel { Margin = new Thickness(10) };
            layout.Children.Add(_title);
            layout.Children.Add(_textBox);
            layout.Children.Add(_shortcuts);
            layout.Children.Add(_letters);
            layout.Children.Add(commands);
            Content = layout;
        }

        /// <summary>Raised as the text is edited; the sender is the keyboard's text box.</summary>
        public event TextChangedEventHandler TextChanged;

        public string Text
        {
            get { return _textBox.Text; }
            // Null is stored as empty so Type and Backspace always work on a string; the caret
            // moves to the end.
            set { _textBox.Text = value ?? string.Empty; _textBox.CaretIndex = _textBox.Text.Length; }
        }

        public int MaxLength
        {
            get { return _textBox.MaxLength; }
            set { _textBox.MaxLength = value; }
        }

        /// <summary>Upper case for the next letter typed.</summary>
        public bool IsShift
        {
            get { return _isShift; }
            set
            {
                _isShift = value;
                // Every child of _letters is a Button with string content, as the constructor
                // builds it; ToUpperInvariant leaves digits and punctuation as they are.
                foreach (Button button in _letters.Children)
                {
                    var key = (string)button.Content;
                    button.Content = value ? key.ToUpperInvariant() : key.ToLowerInvariant();
                }
            }
        }

        /// <summary>
        /// ShowKeyboardShortcuts and ShowDotComButton, like Title and TitleTemplate, are read only
        /// when Show runs, so set them beforehand.
        /// </summary>
        public bool ShowKeyboardShortcuts { get; set; }

        public bool ShowDotComButton { get; set; }

        public bool TextRequired { get; set; }

        public string TextRequiredMessage { get; set; }

        /// <summary>A pattern the text must contain a match of to be accepted.</summary>
        public string RegExRule { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>Keys are added at the end of the text instead of at the caret.</summary>
        public bool IgnoreCaretIndex { get; set; }

        /// <summary>How the title is shown (with Title as its content).</summary>
        public DataTemplate TitleTemplate { get; set; }

        public void SetFocus()
        {
            _textBox.Focus();
            _textBox.CaretIndex = _textBox.Text.Length;
        }

        public void OnReadBarCode(IBarcodeData data)
        {
            // Dispatcher.Invoke runs the typing on the window's thread and waits for it, so a
            // device callback from another thread can call this; null data types nothing.
            Dispatcher.Invoke(() => Type(data?.Data ?? string.Empty));
        }

        public void OnReadMagStripe(IMagStripeData data)
        {
            Dispatcher.Invoke(() => Type(data?.Track1 ?? string.Empty));
        }

        /// <summary>Shows the keyboard modally; true when it was closed with OK.</summary>
        public new bool Show()
        {
            _title.Content = Title;
            _title.ContentTemplate = TitleTemplate;
            _shortcuts.Visibility = ShowKeyboardShortcuts ? Visibility.Visible : Visibility.Collapsed;
            _dotCom.Visibility = ShowDotComButton ? Visibility.Visible : Visibility.Collapsed;
            // An Owner set before Show is kept.
            if (Owner == null)
            {
                Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            }
            // Focus is applied once the window has loaded, which puts the caret at the end of the
            // initial text.
            Loaded += (s, e) => SetFocus();
            // ShowDialog gives null or false for Cancel or closing, both reported as false.
            return ShowDialog() == true;
        }

        private void Type(string keys)
        {
            var text = _textBox.Text;
            // With IgnoreCaretIndex the insert point is the end of the text; otherwise it is the
            // caret, and any selection is left in place.
            var at = IgnoreCaretIndex ? text.Length : _textBox.CaretIndex;
            // Keys that would pass MaxLength are cut to the room left. Example: MaxLength 10, text
            // of 8 characters, ".com" becomes ".c". Text already longer than the limit leaves an
            // empty insert.
            if (MaxLength > 0 && text.Length + keys.Length > MaxLength)
            {
                keys = keys.Substring(0, System.Math.Max(0, MaxLength - text.Length));
            }
            _textBox.Text = text.Insert(at, keys);
            _textBox.CaretIndex = IgnoreCaretIndex ? _textBox.Text.Length : at + keys.Length;
        }

        private void Backspace()
        {
            var text = _textBox.Text;
            // Deletes the one character before the insert point and ignores any selection.
            // Example: "abc" with the caret at 2 becomes "ac", caret 1; at 0 nothing happens.
            var at = IgnoreCaretIndex ? text.Length : _textBox.CaretIndex;
            if (at > 0)
            {
                _textBox.Text = text.Remove(at - 1, 1);
                _textBox.CaretIndex = at - 1;
            }
        }

        private void Accept()
        {
            // Whitespace-only text counts as empty here.
            if (TextRequired && string.IsNullOrWhiteSpace(Text))
            {
                PosClientMessageBox.Show(TextRequiredMessage);
                return;
            }
            // Empty text skips the pattern check, so a rule alone doesn't make text required.
            if (!string.IsNullOrEmpty(RegExRule) && !string.IsNullOrEmpty(Text) && !Regex.IsMatch(Text, RegExRule))
            {
                PosClientMessageBox.Show(ErrorMessage);
                return;
            }
            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
