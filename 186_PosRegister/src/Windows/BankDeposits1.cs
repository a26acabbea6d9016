/*
 * Builds the deposits window in code rather than in markup. A grid and a row of command buttons
 * are bound by path to whatever DataContext the caller assigns: the grid reads Deposits and
 * SelectedDeposit, and Add, Save and Delete bind to AddCommand, SaveCommand and DeleteCommand.
 * Close is a plain click handler that closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Pos.Windows;

namespace Pos.Register.Windows
{
    /// <summary>
    /// The bank deposits screen (its DataContext a BankDepositsViewModel): the deposits of the
    /// business date, editable in place, with add, save and delete.
    /// </summary>
    public class BankDeposits1 : PosBaseWindow
    {
        public BankDeposits1()
        {
            Title = "Bank Deposits";
            Width = 800;
            Height = 600;
            // The window opens centred over its Owner.
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // AutoGenerateColumns is off, so only the columns listed below appear. CanUserAddRows
            // is off, so new rows come only through the bound Add command.
            var grid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false, Margin = new Thickness(10), MinHeight = 400 };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Deposits"));
            // TwoWay lets picking a row write SelectedDeposit back to the view model, and lets the
            // view model select a row by setting it.
            grid.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding("SelectedDeposit") { Mode = BindingMode.TwoWay });
            foreach (var column in new[] { "Number", "Bag", "Amount", "Time", "Notes" })
            {
                // Each header doubles as the property path of its binding, so renaming a
                // view-model property means renaming the entry in this list.
                grid.Columns.Add(new DataGridTextColumn { Header = column, Binding = new Binding(column) });
            }
            // IsTakenToBank is edited as a check box rather than text.
            grid.Columns.Add(new DataGridCheckBoxColumn { Header = "IsTakenToBank", Binding = new Binding("IsTakenToBank") });

            var commands = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            commands.Children.Add(CommandButton("Add", "AddCommand"));
            commands.Children.Add(CommandButton("Save", "SaveCommand"));
            commands.Children.Add(CommandButton("Delete", "DeleteCommand"));
            var close = new Button { Content = "Close", MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
            // Close is wired directly to the window and does not depend on the DataContext.
            close.Click += (sender, e) => Close();
            commands.Children.Add(close);

            var content = new DockPanel();
            // The buttons are docked to the bottom and added before the grid. A DockPanel fills
            // its remaining space with its last child, so the grid takes what is left.
            DockPanel.SetDock(commands, Dock.Bottom);
            content.Children.Add(commands);
            content.Children.Add(grid);
            Content = content;
        }

        private static Button CommandButton(string label, string command)
        {
            var button = new Button { Content = label, MinWidth = 100, MinHeight = 50, Margin = new Thickness(5) };
            // The command is bound by path on the DataContext. A missing command property leaves
            // the button without a command instead of throwing.
            button.SetBinding(Button.CommandProperty, new Binding(command));
            return button;
        }
    }
}
