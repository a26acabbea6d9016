using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Pos.Windows.Common
{
    /// <summary>
    /// The digit pad of <see cref="NumericPadModal"/>. Digits are keyed in cash-register style: with a
    /// DecimalPrecision of 2, the keys 1, 2, 5, 0 give the value "12.50".
    /// </summary>
    public class NumericPadControl : UserControl
    {
        private readonly TextBlock _display = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, FontSize = 28 };
        private string _digits = string.Empty;

        public NumericPadControl()
        {
            var panel = new DockPanel();
            DockPanel.SetDock(_display, Dock.Top);
            panel.Children.Add(_display);

            var keys = new UniformGrid { Columns = 3 };
            foreach (var key in new[] { "7", "8", "9", "4", "5", "6", "1", "2", "3", "0", "00", "Clear" })
            {
                var button = new Button { Content = key, MinHeight = 60 };
                button.Click += (s, e) => Press(key);
                keys.Children.Add(button);
            }
            panel.Children.Add(keys);
            Content = panel;
            Refresh();
        }

        public int DecimalPrecision { get; set; }

        /// <summary>The most digits that can be keyed in.</summary>
        public int MaxDigits { get; set; } = 15;

        public double MinRange { get; set; } = double.MinValue;

        public double MaxRange { get; set; } = double.MaxValue;

        /// <summary>Shows dots in place of the digits (pin entry); leading zeroes are kept.</summary>
        public bool IsPassword { get; set; }

        /// <summary>Keeps leading zeroes (SKUs).</summary>
        public bool IsAcceptLeadingZeroes { get; set; }

        /// <summary>
        /// The entry; empty when nothing was keyed. Setting it takes the digits of the given text.
        /// </summary>
        public string Value
        {
            get
            {
                if (_digits.Length == 0 || DecimalPrecision <= 0)
                {
                    return _digits;
                }

                var digits = _digits.PadLeft(DecimalPrecision + 1, '0');
                return digits.Substring(0, digits.Length - DecimalPrecision) + "." + digits.Substring(digits.Length - DecimalPrecision);
            }
            set
            {
                _digits = new string((value ?? string.Empty).Where(char.IsDigit).ToArray());
                if (!KeepsLeadingZeroes)
                {
                    _digits = _digits.TrimStart('0');
                }
                Refresh();
            }
        }

        /// <summary>Whether the entry lies within MinRange and MaxRange (an empty entry does).</summary>
        public bool IsInRange
        {
            get
            {
                double value;
                if (!double.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    return true;
                }
                return value >= MinRange && value <= MaxRange;
            }
        }

        private bool KeepsLeadingZeroes => IsPassword || IsAcceptLeadingZeroes;

        public void Press(string key)
        {
            if (key == "Clear")
            {
                _digits = string.Empty;
            }
            else
            {
                foreach (var digit in key)
                {
                    if (_digits.Length >= MaxDigits || (_digits.Length == 0 && digit == '0' && !KeepsLeadingZeroes))
                    {
                        continue;
                    }
                    _digits += digit;
                }
            }
            Refresh();
        }

        private void Refresh()
        {
            _display.Text = IsPassword ? new string('\u25CF', _digits.Length) : Value;
        }
    }
}
