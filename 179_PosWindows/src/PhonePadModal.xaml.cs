/*
 * A modal phone keypad that builds a US-style number in _phoneLabel as digit buttons are pressed.
 * Button_Click strips the current formatting, appends the pressed key and formats the result
 * again. The OK button checks the text against a 3-3-4 digit pattern before it closes the dialog.
 * Show sizes the window to the active PosBaseWindow and returns true only when the user confirms.
 */
using Syrator;
using Syrator.Windows;
using Pos.Windows.Resources;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Pos.Windows
{
    /// <summary>
    /// Interaction logic for PhonePadModal.xaml.
    /// </summary>
    public partial class PhonePadModal : PosBaseWindow
    {
        #region Public Properties

        /// <summary>
        /// The updated phone number.
        /// </summary>
        public string PhoneNumber
        {
            // The property reads and writes the label text directly, so a caller can preset a
            // number before Show and read the formatted result afterwards.
            get { return _phoneLabel.Text; }
            set { _phoneLabel.Text = value; }
        }

        #endregion Public Properties

        #region Constructor

        public PhonePadModal()
        {
            InitializeComponent();

            // Only Escape is handled here, and it cancels the dialog. Return has no key binding.
            KeyDown += (o, k) =>
            {
                switch (k.Key)
                {
                    case Key.Escape:
                        DialogResult = false; ;
                        break;
                }
            };

            this.Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth;
                this.Height = this.Owner.ActualHeight;
                this.WindowState = this.Owner.WindowState;
            }
        }

        #endregion Constructors

        #region Event Handlers

        /// <summary>
        /// Ok button
        /// </summary>
        private void OnButOKClick(object sender, RoutedEventArgs e)
        {
            // When the number is invalid, a message appears and the dialog stays open with the
            // text unchanged.
            if(IsValid() == false)
            {
                PosClientMessageBox.Show(UserMessages.EnterValidPhoneNumber);
                return;
            }

            this.DialogResult = true;
        }

        #endregion Event Handlers

        #region Private Methods
        public bool IsValid()
        {
            // Empty text counts as valid, so the user can confirm without entering a number.
            if(string.IsNullOrEmpty(_phoneLabel.Text))
            {
                return true;
            }

            // The pattern accepts 3, 3 and 4 digits, with optional parentheses around the first
            // group and an optional '-', '.' or space between groups. "(123) 456-7890" matches,
            // but a seven-digit "123-4567" does not.
            string patternUSPhone = @"^\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})$";
            Regex regex = new Regex(patternUSPhone);

            if (!regex.IsMatch(_phoneLabel.Text))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The owner and size are applied again here, so the window matches whichever PosBaseWindow
        /// is active when it opens.
        /// </summary>
        public bool Show()
        {
            this.Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth;
                this.Height = this.Owner.ActualHeight;
                this.WindowState = this.Owner.WindowState;
            }

            DataContext = this;

            var result = this.ShowDialog();
            // A canceled or closed dialog returns false. Otherwise the result is the DialogResult
            // that the OK handler set.
            if (result == false)
            {
                return false;
            }

            return DialogResult.Value;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button) == null)
            {
                return;
            }

            // Formatting is removed before counting, so the 10-digit limit applies to digits and
            // extra presses past 10 are ignored.
            string number = GetNumbersOnly(_phoneLabel.Text);
            if (number.Length >= 10)
            {
                return;
            }

            number += (sender as Button).Content?.ToString();

            // With 4 to 7 digits, a dash goes after the third digit: "1234" becomes "123-4". With
            // 1 to 3 digits, the digits are shown as they are.
            if (number.Length >= 4 && number.Length < 8)
            {
                number = number.Insert(3, "-");
                if (_phoneLabel.Text != number)
                {
                    _phoneLabel.Text = number;
                }
            }
            else if (number.Length >= 8 && number.Length <= 10)
            {
                // Example for 10 digits: "1234567890" becomes "123 4567890", then "(123 4567890",
                // then "(123) 4567890", then "(123) 456-7890". Each index counts the characters
                // already inserted.
                number = number.Insert(3, " ");
                number = number.Insert(0, "(");
                number = number.Insert(4, ")");
                number = number.Insert(9, "-");
                if (_phoneLabel.Text != number)
                {
                    _phoneLabel.Text = number;
                }
            }
            else
            {
                _phoneLabel.Text = number;
            }
        }

        private void _btnClear_Click(object sender, RoutedEventArgs e)
        {
            _phoneLabel.Text = string.Empty;
        }

        /// <summary>
        /// Only the first '(', ')', '-' and space are removed, one of each. That is exactly what
        /// Button_Click inserts.
        /// </summary>
        private string GetNumbersOnly(string resource)
        {
            // strip out any format the user put in, except for numbers.
            string number = resource;

            if (number.IndexOf('(') >= 0)
            {
                number = number.Remove(number.IndexOf('('), 1);
            }
            if (number.IndexOf(')') >= 0)
            {
                number = number.Remove(number.IndexOf(')'), 1);
            }
            if (number.IndexOf('-') >= 0)
            {
                number = number.Remove(number.IndexOf('-'), 1);
            }
            if (number.IndexOf(' ') >= 0)
            {
                number = number.Remove(number.IndexOf(' '), 1);
            }

            return number;
        }
        #endregion // Private Methods
    }
}
