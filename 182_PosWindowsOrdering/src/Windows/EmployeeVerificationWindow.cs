using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.ViewModels;

namespace Pos.Windows.Ordering.Windows
{
    /// <summary>
    /// The employee verification prompt over its view model: the header, instructions and error
    /// message, the PIN entered so far as one star per digit, a keypad (digits, clear, backspace),
    /// OK and Cancel. It gives itself to the view model as the card reader's target once shown;
    /// fingerprints reach the view model through the device manager.
    /// </summary>
    public class EmployeeVerificationWindow : PosBaseWindow
    {
        public EmployeeVerificationWindow(EmployeeVerificationViewModel viewModel)
        {
            DataContext = viewModel;

            var panel = new StackPanel { VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
            panel.Children.Add(Text(nameof(EmployeeVerificationViewModel.Header), 24));
            panel.Children.Add(Text(nameof(EmployeeVerificationViewModel.Instructions), 16));
            var pin = Text(nameof(EmployeeVerificationViewModel.CurrentPin), 24);
            pin.SetBinding(TextBlock.TextProperty, new Binding(nameof(EmployeeVerificationViewModel.CurrentPin)) { Converter = new Stars() });
            panel.Children.Add(pin);
            panel.Children.Add(Text(nameof(EmployeeVerificationViewModel.ErrorMessage), 16));

            var keypad = new UniformGrid { Columns = 3 };
            foreach (var digit in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" })
                keypad.Children.Add(Key(digit, viewModel.DigitCommand, digit));
            keypad.Children.Add(Key("C", viewModel.ClearCommand, null));
            keypad.Children.Add(Key("0", viewModel.DigitCommand, "0"));
            keypad.Children.Add(Key("\u2190", viewModel.BackspaceCommand, null));
            panel.Children.Add(keypad);

            var buttons = new UniformGrid { Columns = 2 };
            buttons.Children.Add(Key("OK", viewModel.OKCommand, null));
            buttons.Children.Add(Key(UserMessages.Cancel, viewModel.CancelCommand, null));
            panel.Children.Add(buttons);
            Content = panel;

            Loaded += (sender, e) => viewModel.SetMSRTargetElement(this);
        }

        private static TextBlock Text(string property, double size)
        {
            var text = new TextBlock { FontSize = size, TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) };
            text.SetBinding(TextBlock.TextProperty, property);
            return text;
        }

        private static Button Key(string caption, System.Windows.Input.ICommand command, string parameter)
        {
            return new Button { Content = caption, Command = command, CommandParameter = parameter, MinWidth = 80, MinHeight = 60, Margin = new Thickness(4), FontSize = 20 };
        }

        /// <summary>The PIN shown as one star per digit, never the digits themselves.</summary>
        private class Stars : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => new string('*', (value as string)?.Length ?? 0);

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }
    }
}
