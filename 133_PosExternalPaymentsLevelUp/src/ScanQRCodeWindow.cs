/*
 * Builds a small dialog in code: a text box that takes focus on load, plus OK and Cancel buttons.
 * OK stores the trimmed text and closes the dialog with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.ExternalPayments.LevelUp
{
    /// <summary>
    /// Takes the customer's LevelUp QR code from the scanner (which types it into the box) or from
    /// the keyboard; OK closes with the code in AccountNumber.
    /// </summary>
    public class ScanQRCodeWindow : PosBaseWindow
    {
        public string AccountNumber { get; private set; }

        /// <summary>
        /// Nothing in the class assigns this after the initializer, so the window always reports
        /// QRCode.
        /// </summary>
        public CustomerIdentificationMethod IdentificationMethod { get; private set; } = CustomerIdentificationMethod.QRCode;

        public ScanQRCodeWindow()
        {
            Title = "Scan the LevelUp QR code";
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;

            var code = new TextBox { MinWidth = 300, Margin = new Thickness(10) };
            // IsDefault lets the Enter key press this button.
            var ok = new Button { Content = "OK", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5), IsDefault = true };
            ok.Click += (s, e) =>
            {
                // Empty or whitespace-only input leaves the dialog open, so AccountNumber stays
                // null until real text is entered.
                if (string.IsNullOrWhiteSpace(code.Text))
                    return;
                AccountNumber = code.Text.Trim();
                DialogResult = true;
            };
            // IsCancel lets Escape close the dialog with a false DialogResult, without setting
            // AccountNumber.
            var cancel = new Button { Content = "Cancel", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5), IsCancel = true };
            var commands = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            commands.Children.Add(ok);
            commands.Children.Add(cancel);
            var content = new StackPanel();
            content.Children.Add(code);
            content.Children.Add(commands);
            Content = content;
            Loaded += (s, e) => code.Focus();
        }
    }
}
