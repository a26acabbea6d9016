/*
 * Builds the dialog in code: a text box bound to LookupText, and OK and Cancel buttons bound to
 * the view model's commands. The view model is created first, with this window and the starting
 * number, because the buttons read their commands from it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Pos.Windows;

namespace Pos.Loyalty.Givex
{
    /// <summary>
    /// Asks for the Givex card number, starting from the one already known, if any.
    /// </summary>
    public class AccountLookupWindow : PosBaseWindow
    {
        /// <summary>
        /// This throws InvalidCastException if DataContext is ever replaced with another type.
        /// </summary>
        public AccountLookupViewModel ViewModel { get { return (AccountLookupViewModel)DataContext; } }

        public AccountLookupWindow(PosMainWindow owner, string accountNumber)
        {
            Owner = owner;
            Title = Properties.Resources.CardNumber;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
            DataContext = new AccountLookupViewModel { Window = this, LookupText = accountNumber };

            var lookupText = new TextBox { MinWidth = 300, Margin = new Thickness(10) };
            // PropertyChanged updates LookupText on every keystroke, rather than only when focus
            // leaves, so OK turns on as soon as text is typed.
            lookupText.SetBinding(TextBox.TextProperty, new Binding(nameof(AccountLookupViewModel.LookupText)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            // IsDefault makes Enter press OK, and IsCancel below makes Escape press Cancel.
            var ok = new Button { Content = "OK", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5), Command = ViewModel.OKCommand, IsDefault = true };
            var cancel = new Button { Content = "Cancel", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5), Command = ViewModel.CancelCommand, IsCancel = true };
            var commands = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            commands.Children.Add(ok);
            commands.Children.Add(cancel);
            var content = new StackPanel();
            content.Children.Add(lookupText);
            content.Children.Add(commands);
            Content = content;
        }
    }
}
